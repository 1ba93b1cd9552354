/*
 * A two-value switch between basic and complex tweak modes.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum TweakMode34
	{
		Basic,
		Complex
	}
}
