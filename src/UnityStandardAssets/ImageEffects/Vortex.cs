/*
 * Same distortion call as Twirl, with a default radius of 0.4 and no Inspector range on angle;
 * ImageEffects.RenderDistortion draws each rendered frame.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[ExecuteInEditMode]
	[AddComponentMenu ("Image Effects/Displacement/Vortex")]
	public class Vortex : ImageEffectBase
	{
		public Vector2 radius = new Vector2 (0.4F, 0.4F);
		public float angle = 50;
		public Vector2 center = new Vector2 (0.5F, 0.5F);
		
		private void OnRenderImage (RenderTexture source, RenderTexture destination)
		{
			ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
		}
	}
}
