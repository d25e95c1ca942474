// Stand-in for Unity's rendering side: nothing is drawn. Camera does the perspective maths on the
// fixed Screen; Renderer bounds come from a placeholder size times the scale; Animator, Animation,
// ParticleSystem, Material, Mesh, WindZone, Gradient, RenderSettings and Gizmos keep the values set
// on them. Missing art (textures, sprites, shaders) is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, Forward = 1 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public int cullingMask = -1;
        public DepthTextureMode depthTextureMode;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var cam in Engine.s_Cameras)
                    if (!cam.m_Destroyed && cam.isActiveAndEnabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        float Aspect { get { return pixelWidth / (float)pixelHeight; } }
        float TanHalf { get { return Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>x and y from 0 to 1 across the view; z is the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z;
            float d = Mathf.Abs(z) < 1e-6f ? 1e-6f : z;
            return new Vector3(0.5f + local.x / (d * TanHalf * Aspect) * 0.5f, 0.5f + local.y / (d * TanHalf) * 0.5f, z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        /// <summary>The point at distance z in front of the camera under the screen point (x, y).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z == 0 ? nearClipPlane : position.z;
            float vx = position.x / pixelWidth, vy = position.y / pixelHeight;
            var local = new Vector3((vx - 0.5f) * 2f * z * TanHalf * Aspect, (vy - 0.5f) * 2f * z * TanHalf, z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>
        /// Render does nothing here, unlike Unity, which renders the camera once into its target
        /// texture or the screen.
        /// </summary>
        public void Render() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>Placeholder size of the missing model, before scale.</summary>
        public Vector3 size = Vector3.one;
        public Material sharedMaterial;

        /// <summary>
        /// The box is the placeholder size times lossyScale, centred on the position, so rotation
        /// is ignored, whereas Unity's box encloses the rendered, rotated mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
        /// <summary>
        /// This is true whenever the renderer is enabled and its object is active, with no camera
        /// or culling involved; in Unity it is true only while some camera renders it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        /// <summary>
        /// This returns the shared material itself, creating one with no shader if none is set, so
        /// edits reach every renderer sharing it; Unity's material instead creates and assigns a
        /// private copy on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (sharedMaterial == null) sharedMaterial = new Material(null);
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
            normals = new Vector3[0];
        }

        public void RecalculateNormals()
        {
            normals = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
                var n = Vector3.Cross(b - a, c - a);
                for (int k = 0; k < 3; k++) normals[triangles[i + k]] += n;
            }
            for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Shader shader;
        /// <summary>
        /// The colour is kept apart from the named values below, so a value set under "_Color" does
        /// not change it; in Unity, color reads and writes the material's main colour property,
        /// "_Color" by default.
        /// </summary>
        public Color color = Color.white;
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
        public float GetFloat(string name) { return m_Values.TryGetValue(name, out var v) ? (float)v : 0f; }
        public Vector4 GetVector(string name) { return m_Values.TryGetValue(name, out var v) ? (Vector4)v : new Vector4(0, 0, 0, 0); }
        public Texture GetTexture(string name) { return m_Values.TryGetValue(name, out var v) ? (Texture)v : null; }
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }

    /// <summary>A blank placeholder image of its size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>A valid PNG of the blank (white) image.</summary>
        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(ms, "IHDR", header.ToArray());
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 4];
                for (int i = 1; i < row.Length; i++) row[i] = 255;
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            Chunk(ms, "IDAT", raw.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static void WriteInt(Stream s, int v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(s, (int)~crc);
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class Sprite : Object
    {
        public Vector2 size = new Vector2(100, 100);
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();

        public void SetInteger(string name, int value) { m_Ints[name] = value; }
        public int GetInteger(string name) { return m_Ints.TryGetValue(name, out var v) ? v : 0; }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public float speed = 1f;
    }

    /// <summary>Play marks the clip playing; nothing moves.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }

        /// <summary>
        /// An unknown name creates and remembers a new state here, whereas Unity returns null for a
        /// name with no clip.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.TryGetValue(name, out var state)) m_States[name] = state = new AnimationState();
                return state;
            }
        }

        public bool Play() { return Play(clip != null ? clip.name : string.Empty); }

        /// <summary>
        /// The name is ignored and true is always returned; Unity returns false and plays nothing
        /// when no clip has that name.
        /// </summary>
        public bool Play(string animation)
        {
            isPlaying = true;
            return true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public Color startColor = Color.white;

        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.duration; } }
            public Color startColor { get { return m_System.startColor; } set { m_System.startColor = value; } }
        }
    }

    public class WindZone : Component
    {
        public float radius = 20f;
    }

    /// <summary>Evenly spaced colours, blended linearly.</summary>
    [Serializable]
    public class Gradient
    {
        public Color[] colors = { Color.white, Color.white };

        public Color Evaluate(float time)
        {
            if (colors.Length == 1) return colors[0];
            float t = Mathf.Clamp01(time) * (colors.Length - 1);
            int i = Math.Min((int)t, colors.Length - 2);
            return Color.Lerp(colors[i], colors[i + 1], t - i);
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static Color ambientLight;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
