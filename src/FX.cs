/*
 * Spawns short-lived visual effects out of primitive shapes and builds the voxel shapes those
 * effects use. FX keeps one cube mesh, one sphere mesh and a cache of colored materials. Burst and
 * Bit spawn flying cubes, Sphere spawns a swelling, fading sphere, and Slide spawns a figure
 * moving between two points. Each spawned object carries VoxelBit, Grower or Slider, which
 * animates it every frame and destroys it when its time runs out. The model builders fill a
 * VoxelModel cell by cell.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RogueTowerOP {
    // Little shared primitives the animations are built out of: one cube +
    // sphere mesh for everything, cached materials, bursts.
    public static class FX {
        /// <summary>
        /// Keyed by the packed color and glow flag from Mat, so each combination gets one shared
        /// material.
        /// </summary>
        static readonly Dictionary<int, Material> mats = new Dictionary<int, Material>();
        static Mesh cube;

        /// <summary>
        /// The primitive is created only to take its mesh and is destroyed right away. The mesh
        /// itself is kept and shared by every bit.
        /// </summary>
        static Mesh Cube() {
            if (cube == null) {
                GameObject p = GameObject.CreatePrimitive(PrimitiveType.Cube);
                cube = p.GetComponent<MeshFilter>().sharedMesh;
                Object.DestroyImmediate(p);
            }
            return cube;
        }

        public static Material Mat(Color32 c, bool glow) {
            // The key is the 24-bit RGB value doubled, plus one for glow. For color (1, 2, 3) the
            // RGB value is 0x010203 = 66051, so the key is 132102 without glow and 132103 with it.
            // Alpha is not part of the key, so colors that differ only in alpha share whichever
            // material was made first.
            int key = ((c.r << 16) | (c.g << 8) | c.b) * 2 + (glow ? 1 : 0);
            Material m;
            // The m != null test rebuilds a cached material that has been destroyed.
            if (mats.TryGetValue(key, out m) && m != null) {
                return m;
            }
            m = new Material(Skins.BaseMaterial());
            m.mainTexture = Texture2D.whiteTexture;
            m.color = c;
            // Glow applies only when the base shader has an emission color, which is set to 1.3
            // times the tint.
            if (glow && m.HasProperty("_EmissionColor")) {
                m.EnableKeyword("_EMISSION");
                m.SetColor("_EmissionColor", (Color)c * 1.3f);
            }
            mats[key] = m;
            return m;
        }

        /// <summary>
        /// Spawns n bits. Each flies in a random direction at 40 to 100 percent of speed, plus the
        /// optional bias, and starts within size of pos. It takes a random color from cols and gets
        /// 70 to 120 percent of size and 70 to 110 percent of life.
        /// </summary>
        public static void Burst(Vector3 pos, Color32[] cols, int n, float speed, float size, float life, float gravity = 6f, bool glow = false, Vector3? bias = null) {
            for (int i = 0; i < n; i++) {
                Vector3 v = Random.onUnitSphere * speed * Random.Range(0.4f, 1f);
                if (bias.HasValue) {
                    v += bias.Value;
                }
                Bit(pos + Random.insideUnitSphere * size, cols[Random.Range(0, cols.Length)], v, size * Random.Range(0.7f, 1.2f), life * Random.Range(0.7f, 1.1f), gravity, glow);
            }
        }

        /// <summary>
        /// Bits share the cube mesh and the cached material, so spawning one allocates no new mesh
        /// or material. VoxelBit then moves the bit and destroys it.
        /// </summary>
        public static void Bit(Vector3 pos, Color32 c, Vector3 vel, float size, float life, float gravity, bool glow) {
            GameObject b = new GameObject("OPBit");
            b.AddComponent<MeshFilter>().sharedMesh = Cube();
            MeshRenderer r = b.AddComponent<MeshRenderer>();
            r.sharedMaterial = Mat(c, glow);
            r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            b.transform.position = pos;
            b.transform.rotation = Random.rotation;
            b.transform.localScale = Vector3.one * size;
            b.AddComponent<VoxelBit>().Init(vel, gravity, life, size);
        }

        static Mesh sphere;
        static Material sphereMat;
        /// <summary>
        /// Unlike Bit, each sphere gets its own material copy, because Grower changes its alpha and
        /// destroys it when done. r0 and r1 are radii: the primitive sphere has a radius of half a
        /// unit, so Grower's scale of twice the radius gives the requested size.
        /// </summary>
        public static void Sphere(Vector3 center, float r0, float r1, Color c, float time) {
            if (sphere == null) {
                GameObject p = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                sphere = p.GetComponent<MeshFilter>().sharedMesh;
                Object.DestroyImmediate(p);
            }
            if (sphereMat == null) {
                sphereMat = new Material(Shader.Find("Sprites/Default"));
            }
            GameObject d = new GameObject("OPSphere");
            d.AddComponent<MeshFilter>().sharedMesh = sphere;
            MeshRenderer r = d.AddComponent<MeshRenderer>();
            r.material = new Material(sphereMat) { color = c };
            r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            d.transform.position = center;
            d.AddComponent<Grower>().Init(r.sharedMaterial, c, r0, r1, time);
        }

        // Projectile slides on its own from one world point to another.
        public static GameObject Slide(string id, System.Func<VoxelModel> make, Vector3 from, Vector3 to, float time, float scale, float spin = 0f) {
            GameObject g = Skins.Figure(id, make, null, out _);
            g.name = "OPSlide";
            g.transform.position = from;
            Vector3 fl = to - from;
            fl.y = 0f;
            // The y component is dropped so the figure stays level. LookRotation needs a non-zero
            // direction, so when the two points are nearly straight above each other the figure
            // keeps the identity rotation.
            g.transform.rotation = fl.sqrMagnitude > 0.0001f ? Quaternion.LookRotation(fl) : Quaternion.identity;
            g.transform.localScale = Vector3.one * scale;
            g.AddComponent<Slider>().Init(from, to, time, scale, spin);
            return g;
        }

        // Curve of blocks seen from above (flies flat over the target), thicker in the middle.
        public static VoxelModel SlashArc(Color32 c, Color32 edge) {
            VoxelModel m = new VoxelModel();
            for (int x = -6; x <= 6; x++) {
                // Integer division makes the curve step: x = 0 gives z = 4, x = ±3 gives 3, and x
                // = ±6 gives 0. Each column has an edge block at z with body behind it, and a
                // third block where |x| < 4 makes the middle thicker.
                int z = 4 - x * x / 9;
                m.Set(x, 0, z, edge);
                m.Set(x, 0, z - 1, c);
                if (Mathf.Abs(x) < 4) {
                    m.Set(x, 0, z - 2, c);
                }
            }
            return m;
        }

        // Arc of an orbit, like the inner wall of the shockwave ring.
        public static VoxelModel RingArc(int R, float deg, Color32 c, Color32 edge) {
            VoxelModel m = new VoxelModel();
            // Takes about 1.5 samples per block of arc length, centred on +z; for R = 10 and 90
            // degrees, n = ceil(23.56) = 24.
            int n = Mathf.CeilToInt(R * deg * Mathf.Deg2Rad * 1.5f);
            for (int i = 0; i <= n; i++) {
                float a = (i / (float)n - 0.5f) * deg * Mathf.Deg2Rad;
                // tip falls from 1 at the middle to 0 at both ends, so thick goes 2, 1, 0. Columns
                // therefore have three, two or one block stepping inward from radius R, with the
                // outer block in the edge color.
                float tip = 1f - Mathf.Abs(i / (float)n - 0.5f) * 2f;
                int thick = Mathf.RoundToInt(tip * 2f);
                for (int t = 0; t <= thick; t++) {
                    int x = Mathf.RoundToInt(Mathf.Sin(a) * (R - t));
                    int z = Mathf.RoundToInt(Mathf.Cos(a) * (R - t));
                    m.Set(x, 0, z, t == 0 ? edge : c);
                }
            }
            return m;
        }

        public static VoxelModel WaveCrest() {
            VoxelModel m = new VoxelModel();
            Color32 lit = new Color32(230, 246, 255, 255);
            Color32 body = new Color32(70, 150, 225, 255);
            Color32 dark = new Color32(40, 110, 190, 255);
            for (int x = -7; x <= 6; x++) {
                // Integer division steps the heights: x = 0 gives h = 5, x = ±3 gives 4, and x =
                // -7 and 6 give 3. Each column stacks a dark back wall, a body column, a lit cap
                // at height h and a body block under the front of the cap.
                int h = 5 - Mathf.Abs(x) / 3;
                m.Box(x, 0, -2, x, h - 2, 0, dark);
                m.Box(x, 0, 1, x, h - 1, 1, body);
                m.Set(x, h, 1, lit);
                m.Set(x, h, 2, lit);
                m.Set(x, h - 1, 2, body);
            }
            return m;
        }

        // A fist that broke: cube with chips of cracked rock and lava inside.
        public static VoxelModel MagmaFistModel() {
            VoxelModel m = new VoxelModel();
            Color32 rock = new Color32(255, 122, 26, 255);
            Color32 lava = new Color32(255, 194, 58, 255);
            Color32 crack = new Color32(70, 30, 20, 255);
            // A 5 by 5 by 5 block centred on the origin gets a front layer at z = 3 and a 3 by 3
            // by 3 stub behind it from z -5 to -3. Later Set calls overwrite single cells of the
            // block with crack or lava colors.
            m.Box(-2, -2, -2, 2, 2, 2, rock);
            m.Box(-2, 1, 3, 2, 2, 3, rock);
            m.Box(-2, -1, 3, 2, 0, 3, lava);
            m.Set(-2, 2, 3, crack);
            m.Set(0, 2, 3, crack);
            m.Set(2, 2, 3, crack);
            m.Box(-1, -1, -5, 1, 1, -3, rock);
            m.Set(-2, -2, -2, crack);
            m.Set(2, 2, -2, crack);
            m.Set(1, -2, 1, crack);
            m.Set(-1, 2, 0, lava);
            return m;
        }

        // Dart pointing toward -z with a tail behind.
        public static VoxelModel ArrowModel() {
            VoxelModel m = new VoxelModel();
            Color32 body = new Color32(255, 90, 160, 255);
            Color32 light = new Color32(255, 180, 215, 255);
            // A shaft runs from z -5 to 1 with a cross of four body blocks around its tip, and a 3
            // by 3 block with fins sits at z 2 to 3. The Del and the last Set carve out one cell
            // and recolor another.
            m.Box(0, 0, -5, 0, 0, 1, light);
            m.Set(-1, 0, -5, body);
            m.Set(1, 0, -5, body);
            m.Set(0, 1, -5, body);
            m.Set(0, -1, -5, body);
            m.Box(-1, -1, 2, 1, 1, 3, body);
            m.Set(0, 0, 4, body);
            m.Set(-2, 1, 2, body);
            m.Set(2, 1, 2, body);
            m.Set(-1, 2, 2, body);
            m.Set(1, 2, 2, body);
            m.Del(0, 1, 2);
            m.Set(0, 1, 3, light);
            return m;
        }

        // Heart seen from the front, with a glossy corner.
        public static VoxelModel Heart(Color32 c, Color32 shine) {
            VoxelModel m = new VoxelModel();
            // Row strings are read top to bottom: row y lands at height 3 - y and column x at x -
            // 3. The shape spans -3 to 3 across and 3 down to -2, two blocks deep at z 0 and -1.
            // The shine cells sit on the upper-left lobe, one of them poking out in front.
            string[] rows = new string[] { ".##.##.", "#######", "#######", ".#####.", "..###..", "...#..." };
            for (int y = 0; y < rows.Length; y++) {
                for (int x = 0; x < 7; x++) {
                    if (rows[y][x] == '#') {
                        m.Set(x - 3, 3 - y, 0, c);
                        m.Set(x - 3, 3 - y, -1, c);
                    }
                }
            }
            m.Set(-2, 2, 1, shine);
            m.Set(-2, 3, 0, shine);
            return m;
        }

        // Crescent moon: flat, with the tips bending back.
        public static VoxelModel Crescent(Color32 c, Color32 edge) {
            VoxelModel m = new VoxelModel();
            for (int z = -5; z <= 5; z++) {
                // The shape lies in the YZ plane at x = 0. Integer division keeps front at 2 for
                // |z| up to 3, 1 at |z| = 4 and 0 at |z| = 5, so the tips fall back. Where |z| < 3
                // the body widens to three blocks across x.
                int front = 2 - z * z / 10;
                m.Set(0, z, front, edge);
                m.Set(0, z, front - 1, c);
                if (Mathf.Abs(z) < 3) {
                    m.Set(-1, z, front - 1, c);
                    m.Set(1, z, front - 1, c);
                }
            }
            return m;
        }
    }

    /// <summary>
    /// Moves a spawned bit under gravity with drag and shrinks it linearly to nothing, destroying
    /// it once its lifetime has passed.
    /// </summary>
    public class VoxelBit : MonoBehaviour {
        Vector3 v;
        float g;
        float life;
        float t;
        float size;

        public void Init(Vector3 vel, float grav, float l, float s) {
            v = vel;
            g = grav;
            life = l;
            size = s;
        }

        void Update() {
            t += Time.deltaTime;
            if (t >= life) {
                Destroy(gameObject);
                return;
            }
            v += Vector3.down * g * Time.deltaTime;
            // Drag removes 2 percent of velocity per hundredth of a second, which is about 3.3
            // percent per frame at 60 frames per second.
            v *= 1f - 2f * Time.deltaTime;
            transform.position += v * Time.deltaTime;
            // Scale falls linearly, so halfway through its life the bit is half its starting size.
            transform.localScale = Vector3.one * size * (1f - t / life);
        }
    }

    // Puff or magic circle that swells and fades.
    public class Grower : MonoBehaviour {
        Material mat;
        Color c;
        float r0;
        float r1;
        float time;
        float t;
        public void Init(Material m, Color col, float a, float b, float tm) {
            mat = m;
            c = col;
            r0 = a;
            r1 = b;
            time = tm;
            // Step runs once in Init so the object has its starting size and color before its
            // first Update.
            Step();
        }

        void Update() {
            t += Time.deltaTime;
            if (t >= time) {
                Destroy(gameObject);
                // The material belongs to this object alone, since FX.Sphere makes a copy per
                // sphere, so it is destroyed together with the object.
                Destroy(mat);
                return;
            }
            Step();
        }

        void Step() {
            float p = t / time;
            // The radius eases out while alpha eases in: at p = 0.5 the radius is 75 percent of
            // the way from r0 to r1, and alpha is at 75 percent.
            transform.localScale = Vector3.one * 2f * Mathf.Lerp(r0, r1, 1f - (1f - p) * (1f - p));
            mat.color = new Color(c.r, c.g, c.b, c.a * (1f - p * p));
        }
    }

    // Flies from one point to another, shrinks at the end and turns around the vertical axis.
    public class Slider : MonoBehaviour {
        Vector3 a;
        Vector3 b;
        float time;
        float t;
        float scale;
        float spin;

        public void Init(Vector3 from, Vector3 to, float tm, float s, float sp) {
            a = from;
            b = to;
            time = tm;
            scale = s;
            spin = sp;
        }

        void Update() {
            t += Time.deltaTime;
            if (t >= time) {
                Destroy(gameObject);
                return;
            }
            float k = t / time;
            transform.position = Vector3.Lerp(a, b, k);
            // spin is in degrees per second around the world vertical axis.
            if (spin != 0f) {
                transform.Rotate(0f, spin * Time.deltaTime, 0f, Space.World);
            }
            // The figure keeps full size for the first 75 percent of the flight, then shrinks
            // linearly to zero; at k = 0.875 the scale is half.
            transform.localScale = Vector3.one * scale * (k < 0.75f ? 1f : (1f - k) * 4f);
        }
    }
}
