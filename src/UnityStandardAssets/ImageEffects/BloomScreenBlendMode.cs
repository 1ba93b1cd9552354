/*
 * Two bloom blend choices, with their integer values pinned explicitly.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum BloomScreenBlendMode
	{
		Screen = 0,
		Add = 1
	}
}
