// Stand-in for the Unity engine (not the engine): materials, renderers, textures and the drawing
// calls, which hold or record what they are given and draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name;
        }

        public Material(Material source) : this(source.shader)
        {
            color = source.color;
            renderQueue = source.renderQueue;
            m_Properties = new Dictionary<string, object>(source.m_Properties);
            m_Keywords = new HashSet<string>(source.m_Keywords);
        }

        public void SetFloat(string name, float value) => m_Properties[name] = value;
        /// <summary>
        /// A value stored by SetInt is a boxed int, so GetFloat on it throws InvalidCastException
        /// here. Unity stores SetInt values as floats, and GetFloat reads them.
        /// </summary>
        public float GetFloat(string name) => m_Properties.TryGetValue(name, out object v) ? (float)v : 0;
        public void SetInt(string name, int value) => m_Properties[name] = value;
        public int GetInt(string name) => m_Properties.TryGetValue(name, out object v) ? (int)v : 0;
        public void SetVector(string name, Vector4 value) => m_Properties[name] = value;
        public Vector4 GetVector(string name) => m_Properties.TryGetValue(name, out object v) ? (Vector4)v : default;
        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);
    }

    public class Renderer : Component
    {
        Material[] m_Materials;

        public Material[] sharedMaterials { get; set; } = new Material[0];

        // Copies of the shared materials, made for this renderer on the first call.
        public Material[] materials
        {
            get
            {
                m_Materials = m_Materials ?? sharedMaterials.Select(m => new Material(m)).ToArray();
                return (Material[])m_Materials.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// Fixed at two positions with no positionCount, whereas Unity's LineRenderer lets the
        /// count be set.
        /// </summary>
        readonly Vector3[] m_Positions = new Vector3[2];

        public Color startColor { get; set; }
        public Color endColor { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Width, height and depth are dropped here, whereas Unity's RenderTexture keeps them.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector2[] uv { get; set; }
        public Vector2[] uv2 { get; set; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) => Host.Blits.Add((source, dest, mat));
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius) => Host.WireSpheres.Add((center, radius, color));
    }
}
