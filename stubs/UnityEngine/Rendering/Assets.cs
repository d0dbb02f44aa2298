// Stand-in for Unity's Material, Shader, Texture, Texture2D, RenderTexture, Sprite, Mesh, Font and Flare (engine API), written for headless runs; not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        Shader(string name) { this.name = name; }

        /// <summary>Any name is found: a headless run has every shader (they draw nothing).</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!known.TryGetValue(name ?? "", out s)) known[name ?? ""] = s = new Shader(name ?? "");
            return s;
        }
    }

    /// <summary>Holds the property values set on it; textures are keyed by property name ("_MainTex" for mainTexture).</summary>
    public class Material : Object
    {
        const string MainTex = "_MainTex";
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        internal object owner;

        /// <summary>
        /// The shader argument is ignored and no shader is kept, whereas Unity's Material stores
        /// the shader and takes its properties from it. Here only _Color starts set (to white), and
        /// every other property reads as its fallback until it is set.
        /// </summary>
        public Material(Shader shader)
        {
            colors["_Color"] = Color.white;
        }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture(MainTex); } set { SetTexture(MainTex, value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset(MainTex); } set { SetTextureOffset(MainTex, value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale(MainTex); } set { SetTextureScale(MainTex, value); } }

        static T Get<T>(Dictionary<string, T> d, string key, T fallback) { T v; return d.TryGetValue(key, out v) ? v : fallback; }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return Get(colors, name, new Color(0f, 0f, 0f, 0f)); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return Get(floats, name, 0f); }
        public void SetInt(string name, int value) { floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return Get(textures, name, null); }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(offsets, name, Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return Get(scales, name, Vector2.one); }
    }

    public class Texture : Object
    {
        internal int w, h;

        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    /// <summary>Keeps its pixels (a Color per pixel, row 0 at the bottom); Apply uploads nothing.</summary>
    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored and no mip levels exist, whereas Unity allocates a mip chain when it
        /// is true. The format is only recorded: pixels are stored as Color whatever format is
        /// given.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            w = width;
            h = height;
            format = textureFormat;
            pixels = new Color[Math.Max(0, width * height)];
        }

        public TextureFormat format { get; private set; }
        public override int width { get { return w; } set { throw new InvalidOperationException("Texture2D.width cannot be set; use Resize."); } }
        public override int height { get { return h; } set { throw new InvalidOperationException("Texture2D.height cannot be set; use Resize."); } }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
        public void Apply() { }
        public bool Resize(int width, int height)
        {
            w = width;
            h = height;
            pixels = new Color[Math.Max(0, width * height)];
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            w = width;
            h = height;
            this.depth = depth;
        }
        public int depth { get; set; }
        public static RenderTexture active { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    /// <summary>UnityEngine.Sprite: a rectangle of a texture with a pivot.</summary>
    public class Sprite : Object
    {
        Vector2 pivotNormalized;

        protected internal Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        /// <summary>The pivot in pixels from the rect's bottom-left corner, as Unity reports it.</summary>
        public Vector2 pivot { get { return new Vector2(pivotNormalized.x * rect.width, pivotNormalized.y * rect.height); } }
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                var center = new Vector3((0.5f - pivotNormalized.x) * size.x, (0.5f - pivotNormalized.y) * size.y, 0f);
                return new Bounds(center, size);
            }
        }

        /// <summary>pivot is normalized (0..1 of the rect), as Unity's Sprite.Create takes it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: the texture is null.");
                return null;
            }
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivotNormalized = pivot,
                pixelsPerUnit = pixelsPerUnit,
                name = texture.name
            };
        }
    }

    /// <summary>Keeps its vertex data; vertices and the other arrays are copied in and out as in Unity.</summary>
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        int[] tris = new int[0];
        internal object owner;

        public Mesh() { }

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        public Bounds bounds { get; set; }

        public void Clear()
        {
            verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; tris = new int[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Each vertex normal is the normalized sum of its triangles' (area-weighted) face normals.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                if (a >= verts.Length || b >= verts.Length || c >= verts.Length) continue;
                Vector3 face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
                n[a] += face; n[b] += face; n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }

        internal Mesh Copy()
        {
            return new Mesh
            {
                name = name, verts = (Vector3[])verts.Clone(), norms = (Vector3[])norms.Clone(), uvs = (Vector2[])uvs.Clone(),
                tris = (int[])tris.Clone(), bounds = bounds
            };
        }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; }
    }

    public sealed class Flare : Object { }
}
