/*
 * Lens flare look choices: ghosting, anamorphic, or a combined style.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined
	}
}
