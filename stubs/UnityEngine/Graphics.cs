// Stand-in for the Unity engine: graphics (meshes, materials, textures, cameras, renderers, particles); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum LightType { Spot, Directional, Point, Area }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }

    public sealed partial class Mesh : Object
    {
        // Arrays are replaced, never changed in place, so a copy may share them.
        private Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        private Vector2[] uvs = new Vector2[0];
        private Color[] cols = new Color[0];
        private int[] tris = new int[0];
        private Bounds box;

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = (Color[])value.Clone(); } }
        public Color32[] colors32
        {
            get { return cols.Select(c => (Color32)c).ToArray(); }
            set { cols = value.Select(c => (Color)c).ToArray(); }
        }
        // As in the engine, setting the triangles recalculates the bounds.
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); RecalculateBounds(); } }
        public int vertexCount { get { return verts.Length; } }
        public Bounds bounds { get { return box; } set { box = value; } }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { box = new Bounds(Vector3.zero, Vector3.zero); return; }
            Bounds b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts) b.Encapsulate(v);
            box = b;
        }

        // Each vertex gets the area-weighted mean of its triangles' face normals.
        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            // Triangle indices are never checked against the vertex count. Unity's triangles
            // setter logs an error and rejects indices past the vertex array. Here a bad index is
            // stored and then throws IndexOutOfRangeException in this loop.
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = verts[tris[i]], b = verts[tris[i + 1]], c = verts[tris[i + 2]];
                Vector3 f = Vector3.Cross(b - a, c - a);
                n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }

        internal Mesh Copy()
        {
            return new Mesh { name = name + " Instance", verts = verts, norms = norms, uvs = uvs, cols = cols, tris = tris, box = box };
        }

        private static readonly Dictionary<PrimitiveType, Mesh> primitives = new Dictionary<PrimitiveType, Mesh>();

        // The engine's built-in meshes, made once and shared: unit cube, sphere of diameter 1,
        // capsule and cylinder 1 across and 2 high, quad 1x1 facing -z, plane 10x10 facing up.
        internal static Mesh Primitive(PrimitiveType type)
        {
            if (primitives.TryGetValue(type, out Mesh m)) return m;
            // The shapes match the engine's built-ins in size and facing but not in mesh layout.
            // Unity's plane is a 10x10 grid of 121 vertices, but this one is a single quad of 4.
            // The sphere, capsule and cylinder here also have other vertex counts than the
            // engine's. Only the cube's 24 vertices and the quad's 4 agree.
            switch (type)
            {
                case PrimitiveType.Cube: m = Cube(); break;
                case PrimitiveType.Sphere: m = Lathe(Enumerable.Range(0, 13).Select(i => Circle(0.5f, i / 12f, 0f)).ToList()); break;
                case PrimitiveType.Capsule:
                    m = Lathe(Enumerable.Range(0, 7).Select(i => Circle(0.5f, i / 12f, 0.5f))
                        .Concat(Enumerable.Range(6, 7).Select(i => Circle(0.5f, i / 12f, -0.5f))).ToList());
                    break;
                case PrimitiveType.Cylinder:
                    m = Lathe(new List<Vector2> { new Vector2(0, 1), new Vector2(0.5f, 1), new Vector2(0.5f, -1), new Vector2(0, -1) });
                    break;
                case PrimitiveType.Quad: m = Flat(1f, new Vector3(1, 0, 0), new Vector3(0, 1, 0), Vector3.back); break;
                default: m = Flat(10f, new Vector3(1, 0, 0), new Vector3(0, 0, 1), Vector3.up); break;
            }
            m.name = type.ToString();
            return primitives[type] = m;
        }

        // A point of a half circle running from the top (t = 0) to the bottom (t = 1), as (radius, height).
        private static Vector2 Circle(float r, float t, float dy)
        {
            double a = Math.PI * t;
            return new Vector2((float)(r * Math.Sin(a)), (float)(r * Math.Cos(a)) + dy);
        }

        private static Mesh Cube()
        {
            var v = new List<Vector3>(); var n = new List<Vector3>(); var uv = new List<Vector2>(); var t = new List<int>();
            Vector3[] axes = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
            foreach (Vector3 f in axes)
            {
                Vector3 u = Mathf.Abs(f.y) > 0.5f ? Vector3.right : Vector3.up;
                Vector3 w = Vector3.Cross(f, u);
                int s = v.Count;
                for (int k = 0; k < 4; k++)
                {
                    float a = (k & 1) == 0 ? -0.5f : 0.5f, b = (k & 2) == 0 ? -0.5f : 0.5f;
                    v.Add(f * 0.5f + u * a + w * b); n.Add(f); uv.Add(new Vector2(a + 0.5f, b + 0.5f));
                }
                t.AddRange(new[] { s, s + 1, s + 3, s, s + 3, s + 2 });
            }
            return new Mesh { vertices = v.ToArray(), normals = n.ToArray(), uv = uv.ToArray(), triangles = t.ToArray() };
        }

        // Turns a profile of (radius, height) points about the y axis, in 24 steps.
        private static Mesh Lathe(List<Vector2> profile)
        {
            const int seg = 24;
            var v = new List<Vector3>(); var uv = new List<Vector2>(); var t = new List<int>();
            for (int i = 0; i < profile.Count; i++)
                for (int j = 0; j <= seg; j++)
                {
                    double a = 2 * Math.PI * j / seg;
                    v.Add(new Vector3((float)(profile[i].x * Math.Cos(a)), profile[i].y, (float)(profile[i].x * Math.Sin(a))));
                    uv.Add(new Vector2(j / (float)seg, 1f - i / (float)(profile.Count - 1)));
                }
            for (int i = 0; i + 1 < profile.Count; i++)
                for (int j = 0; j < seg; j++)
                {
                    int a = i * (seg + 1) + j, b = a + seg + 1;
                    t.AddRange(new[] { a, a + 1, b, a + 1, b + 1, b });
                }
            var m = new Mesh { vertices = v.ToArray(), uv = uv.ToArray(), triangles = t.ToArray() };
            m.RecalculateNormals();
            return m;
        }

        private static Mesh Flat(float size, Vector3 u, Vector3 w, Vector3 normal)
        {
            var v = new Vector3[4]; var uv = new Vector2[4];
            for (int k = 0; k < 4; k++)
            {
                float a = (k & 1) == 0 ? -0.5f : 0.5f, b = (k & 2) == 0 ? -0.5f : 0.5f;
                v[k] = (u * a + w * b) * size; uv[k] = new Vector2(a + 0.5f, b + 0.5f);
            }
            return new Mesh { vertices = v, normals = Enumerable.Repeat(normal, 4).ToArray(), uv = uv, triangles = new[] { 0, 3, 1, 0, 2, 3 } };
        }
    }

    public sealed partial class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        private Shader() { }
        // Every shader name is known here; the same name gives the same shader.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Unlike Unity, where Find gives null for a name that no shader in the build has, any
            // non-null name here yields a shader, so a misspelt shader name goes unnoticed.
            if (!found.TryGetValue(name, out Shader s) || !s) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public partial class Material : Object
    {
        // Arrays and dictionaries are replaced on change, so a memberwise copy shares nothing that changes.
        private Shader shaderRef;
        private Color mainColor = Color.white;
        private Texture mainTex;
        private Dictionary<string, Color> otherColors = new Dictionary<string, Color>();
        private string[] keywords = new string[0];

        public Material(Shader shader) { shaderRef = shader; }
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            shaderRef = source.shaderRef; mainColor = source.mainColor; mainTex = source.mainTex;
            otherColors = source.otherColors; keywords = source.keywords; name = source.name;
        }

        private static Material defaultMat;
        internal static Material Default
        {
            get { return defaultMat ?? (defaultMat = new Material(Shader.Find("Standard")) { name = "Default-Material" }); }
        }

        public Shader shader { get { return shaderRef; } set { shaderRef = value; } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return mainTex; } set { mainTex = value; } }
        public string[] shaderKeywords { get { return (string[])keywords.Clone(); } set { keywords = (string[])value.Clone(); } }

        public bool HasProperty(string property)
        {
            // In Unity the answer comes from the properties the shader declares. Here _Color and
            // _MainTex count as present on every shader, even one that Find made up.
            // _EmissionColor counts only on Standard, and any other Standard property, such as
            // _Metallic, reads as absent.
            return property == "_Color" || property == "_MainTex"
                || property == "_EmissionColor" && shaderRef != null && shaderRef.name == "Standard";
        }

        public void SetColor(string property, Color value)
        {
            if (property == "_Color") { mainColor = value; return; }
            otherColors = new Dictionary<string, Color>(otherColors) { [property] = value };
        }
        public Color GetColor(string property)
        {
            if (property == "_Color") return mainColor;
            return otherColors.TryGetValue(property, out Color c) ? c : default(Color);
        }

        public void EnableKeyword(string keyword)
        {
            if (!keywords.Contains(keyword)) keywords = keywords.Concat(new[] { keyword }).ToArray();
        }
    }

    public partial class Texture : Object
    {
        internal int w, h;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public virtual int width { get { return w; } }
        public virtual int height { get { return h; } }
    }

    public sealed partial class Texture2D : Texture
    {
        internal Color32[] pixels;
        internal TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture has out of range width / height");
            format = textureFormat;
            Resize(width, height);
        }

        internal void Resize(int width, int height)
        {
            w = width; h = height;
            pixels = new Color32[width * height];
            if (format == TextureFormat.RGB24) Array.Fill(pixels, new Color32(0, 0, 0, 255));
        }

        // RGB24 keeps no alpha: it reads back as opaque.
        private Color32 Store(Color32 c) { if (format == TextureFormat.RGB24) c.a = 255; return c; }

        // Nothing to upload: the pixels here are the only copy (the stand-in's no-op by design).
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        // Copies the source rectangle of the active render texture (or of the blank screen) to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            int sx = Mathf.RoundToInt(source.x), sy = Mathf.RoundToInt(source.y);
            int sw = Mathf.RoundToInt(source.width), sh = Mathf.RoundToInt(source.height);
            for (int y = 0; y < sh; y++)
                for (int x = 0; x < sw; x++)
                {
                    int tx = destX + x, ty = destY + y, fx = sx + x, fy = sy + y;
                    if (tx < 0 || ty < 0 || tx >= w || ty >= h) continue;
                    if (rt != null)
                    {
                        if (fx < 0 || fy < 0 || fx >= rt.width || fy >= rt.height) continue;
                        pixels[ty * w + tx] = Store(rt.pixels[fy * rt.width + fx]);
                    }
                    else pixels[ty * w + tx] = Store(ScreenCapture.ScreenColor());
                }
        }

        public byte[] EncodeToPNG() { return Png.Encode(w, h, pixels); }

        private static Texture2D white;
        public static Texture2D whiteTexture
        {
            get
            {
                if (white) return white;
                white = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = "UnityWhite" };
                Array.Fill(white.pixels, new Color32(255, 255, 255, 255));
                return white;
            }
        }
    }

    public partial class RenderTexture : Texture
    {
        internal Color32[] pixels;
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public static RenderTexture active { get; set; }
        private static readonly List<RenderTexture> pool = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            w = width; h = height; this.depth = depth; this.format = format;
            pixels = new Color32[width * height];
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            // Pooled textures stay in the pool for good, while Unity frees temporaries that go
            // unused for a few frames. A reused texture still holds the pixels it last had.
            RenderTexture rt = pool.FirstOrDefault(r => r && r.w == width && r.h == height && r.depth == depthBuffer && r.format == format);
            if (rt == null) return new RenderTexture(width, height, depthBuffer, format);
            pool.Remove(rt);
            return rt;
        }
        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp && !pool.Contains(temp)) pool.Add(temp);
        }
    }

    public static class ImageConversion
    {
        // A PNG sets the texture's size; 8-bit RGB/RGBA without interlace also gives its pixels.
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            if (!Png.Decode(data, out int width, out int height, out Color32[] px)) return false;
            tex.format = TextureFormat.RGBA32;
            tex.Resize(width, height);
            // When Decode gives a size but no pixels, the texture keeps the all-zero pixels that
            // Resize made, which is transparent black at the new size. Unity would hold the
            // decoded image instead.
            if (px != null) tex.pixels = px;
            return true;
        }
    }

    public static class ScreenCapture
    {
        // Nothing is drawn, so the screen is the main camera's background colour (black without one).
        internal static Color32 ScreenColor()
        {
            Camera c = Camera.main;
            Color32 col = c != null ? (Color32)c.backgroundColor : new Color32(0, 0, 0, 255);
            col.a = 255;
            return col;
        }

        public static void CaptureScreenshot(string filename)
        {
            // Unity writes the file at the end of the frame, at the game view's size, with the
            // rendered image. Here the file is written before the call returns, always 1280x720
            // and in one flat colour.
            var px = new Color32[1280 * 720];
            Array.Fill(px, ScreenColor());
            System.IO.File.WriteAllBytes(filename, Png.Encode(1280, 720, px));   // a relative path is the working folder's
        }
    }

    public sealed partial class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color32(49, 77, 121, 5);
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get { return StandIn.Found<Camera>(false).FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        // Clears the target to the background colour (a sky is not drawn either); no objects are drawn.
        public void Render()
        {
            if (targetTexture != null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox))
                Array.Fill(targetTexture.pixels, (Color32)backgroundColor);
        }
    }

    public sealed partial class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
        public float range { get; set; } = 10f;
    }

    public sealed partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public partial class Renderer : Component
    {
        private bool isEnabled = true;
        private Material[] mats = new Material[0];
        // The copies this renderer made for itself; a clone makes its own again.
        [NonSerialized] private HashSet<Material> ownCopies = new HashSet<Material>();
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set
            {
                Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1];
                m[0] = value;
                mats = m;
            }
        }
        public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }

        private Material Own(int i)
        {
            Material m = mats[i];
            if (m == null || ownCopies.Contains(m)) return m;
            Material copy = new Material(m) { name = m.name + " (Instance)" };
            ownCopies.Add(copy);
            mats[i] = copy;
            return copy;
        }
        public Material material
        {
            get { return mats.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
            set { sharedMaterials = value; }
        }

        public Bounds bounds { get { return WorldBounds(); } }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
    }

    public partial class MeshRenderer : Renderer
    {
        internal override Bounds WorldBounds()
        {
            MeshFilter mf = GetComponent<MeshFilter>();
            return mf != null && mf.sharedMesh ? transform.ToWorld(mf.sharedMesh.bounds) : base.WorldBounds();
        }
    }

    public partial class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        internal override Bounds WorldBounds() { return sharedMesh ? transform.ToWorld(sharedMesh.bounds) : base.WorldBounds(); }
    }

    public sealed partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] private Mesh ownMesh;
        // As Renderer.material: the first read gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (!sharedMesh) sharedMesh = ownMesh = new Mesh();
                else if (!ReferenceEquals(sharedMesh, ownMesh)) sharedMesh = ownMesh = sharedMesh.Copy();
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public sealed partial class LineRenderer : Renderer
    {
        private Vector3[] positions = { Vector3.zero, Vector3.forward };
        public bool loop { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            positions[index] = position;
        }
        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.GetPosition index out of bounds!"); return Vector3.zero; }
            return positions[index];
        }
        public void SetPositions(Vector3[] newPositions)
        {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }

        internal override Bounds WorldBounds()
        {
            if (positions.Length == 0) return base.WorldBounds();
            Func<Vector3, Vector3> world = p => useWorldSpace ? p : transform.TransformPoint(p);
            Bounds b = new Bounds(world(positions[0]), Vector3.zero);
            foreach (Vector3 p in positions) b.Encapsulate(world(p));
            return b;
        }
    }

    public sealed partial class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float time { get; set; } = 5f;
    }

    public sealed partial class ParticleSystemRenderer : Renderer { }

    public sealed partial class ParticleSystem : Component
    {
        private MinMaxGradient startColor = new MinMaxGradient(Color.white);
        private MinMaxCurve startSize = new MinMaxCurve(1f), startSpeed = new MinMaxCurve(5f), startLifetime = new MinMaxCurve(5f);
        private bool colorOverLifetimeEnabled;
        private MinMaxGradient colorOverLifetimeColor = new MinMaxGradient(Color.white);
        private bool playing;

        public MainModule main { get { return new MainModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        // Like the engine's default, children's systems play and stop too.
        public void Play() { Play(true); }
        /// <summary>
        /// Play and Stop only set each system's playing flag. Unlike in Unity, no particles are
        /// ever emitted or simulated, so stopping leaves nothing to fade out.
        /// </summary>
        public void Play(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.playing = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.playing = false; }
        private ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        // The modules are views: what is set on them is set on their system.
        public struct MainModule
        {
            private readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient startColor { get { return ps.startColor; } set { ps.startColor = value; } }
            public MinMaxCurve startSize { get { return ps.startSize; } set { ps.startSize = value; } }
            public MinMaxCurve startSpeed { get { return ps.startSpeed; } set { ps.startSpeed = value; } }
            public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value; } }
            // A constant curve's multiplier is its (upper) constant.
            public float startSizeMultiplier { get { return ps.startSize.constantMax; } set { ps.startSize.constantMax = value; } }
            public float startSpeedMultiplier { get { return ps.startSpeed.constantMax; } set { ps.startSpeed.constantMax = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.colorOverLifetimeEnabled; } set { ps.colorOverLifetimeEnabled = value; } }
            public MinMaxGradient color { get { return ps.colorOverLifetimeColor; } set { ps.colorOverLifetimeColor = value; } }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            private ParticleSystemGradientMode m_Mode;
            private Color m_ColorMin, m_ColorMax;
            private Gradient m_GradientMin, m_GradientMax;

            public MinMaxGradient(Color color) : this()
            {
                m_Mode = ParticleSystemGradientMode.Color; m_ColorMin = Color.black; m_ColorMax = color;
            }
            public MinMaxGradient(Color min, Color max) : this()
            {
                m_Mode = ParticleSystemGradientMode.TwoColors; m_ColorMin = min; m_ColorMax = max;
            }
            public MinMaxGradient(Gradient gradient) : this()
            {
                m_Mode = ParticleSystemGradientMode.Gradient; m_GradientMax = gradient;
            }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }

            public ParticleSystemGradientMode mode { get { return m_Mode; } set { m_Mode = value; } }
            // As in the engine, color is colorMax and gradient is gradientMax.
            public Color color { get { return m_ColorMax; } set { m_ColorMax = value; } }
            public Color colorMin { get { return m_ColorMin; } set { m_ColorMin = value; } }
            public Color colorMax { get { return m_ColorMax; } set { m_ColorMax = value; } }
            public Gradient gradient { get { return m_GradientMax; } set { m_GradientMax = value; } }
            public Gradient gradientMax { get { return m_GradientMax; } set { m_GradientMax = value; } }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            private ParticleSystemCurveMode m_Mode;
            private float m_ConstantMax;

            public MinMaxCurve(float constant) : this() { m_Mode = ParticleSystemCurveMode.Constant; m_ConstantMax = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }

            public ParticleSystemCurveMode mode { get { return m_Mode; } set { m_Mode = value; } }
            // As in the engine, constant is constantMax.
            public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
            public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public partial class Gradient
    {
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = value.OrderBy(k => k.time).ToArray(); }
        }
    }

    public sealed partial class Sprite : Object
    {
        private Texture2D tex;
        private Rect area;
        private Vector2 pivotPoint;
        private float ppu;

        public Texture2D texture { get { return tex; } }
        public Rect rect { get { return area; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { tex = texture, area = rect, pivotPoint = pivot, ppu = pixelsPerUnit };
        }
    }
}
