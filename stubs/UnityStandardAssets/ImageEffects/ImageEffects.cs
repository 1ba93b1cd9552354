// Replacement for the engine maker's image-effect helpers, written from their callers (Twirl,
// Vortex): the distortion gets its angle, center and radius, then the image is blitted through it.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public static class ImageEffects
    {
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
        {
            material.SetFloat("_Angle", angle);
            material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
            Graphics.Blit(source, destination, material);
        }
    }
}
