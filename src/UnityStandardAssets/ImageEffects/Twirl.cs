/*
 * Camera image effect, also run in the editor: OnRenderImage passes the base material, source,
 * destination, angle (0–360 in the Inspector), center and radius to ImageEffects.RenderDistortion.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[ExecuteInEditMode]
	[AddComponentMenu ("Image Effects/Displacement/Twirl")]
	public class Twirl : ImageEffectBase
	{
		public Vector2 radius = new Vector2 (0.3F, 0.3F);
		[Range (0, 360)] public float angle = 50;
		public Vector2 center = new Vector2 (0.5F, 0.5F);
		
		private void OnRenderImage (RenderTexture source, RenderTexture destination)
		{
			ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
		}
	}
}
