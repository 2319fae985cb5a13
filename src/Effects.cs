using System.Collections.Generic;
using UnityEngine;

namespace RogueTowerOP
{
    /// <summary>
    /// Efectos vectoriales dorados (estilo x1.5_MoreEffects): casi todo son
    /// LineRenderers neon unlit con fade-out, para que el mod se vea de
    /// verdad aunque rompamos las particulas del juego (el bump de URP se
    /// come el tint de los sprites). Donde SI conviene el sprite original
    /// (trazas de ataque) se recolorea con Recolor().
    /// </summary>
    public static class Effects
    {
        static Material lineMat;
        /// <summary>
        /// Created once and shared by every Ring and Beam. Effects only change vertex colours, so
        /// the shared material is never modified.
        /// </summary>
        static Material LineMat()
        {
            if (lineMat == null)
                lineMat = new Material(Shader.Find("Sprites/Default") ??
                    Shader.Find("Particles/Standard Unlit"));
            return lineMat;
        }

        /// <summary>Anillo/halo en el suelo que crece y se desvanece.</summary>
        public static void Ring(Vector3 center, float radius, Color c, float time,
                                float width)
        {
            var go = new GameObject("OPRing");
            var lr = go.AddComponent<LineRenderer>();
            lr.material = LineMat();
            lr.loop = true;
            lr.useWorldSpace = true;
            lr.positionCount = 40;
            lr.widthMultiplier = width;
            lr.startColor = lr.endColor = c;
            var f = go.AddComponent<Fader>();
            f.Init(lr, time, center, radius, true);
        }

        /// <summary>Rayo vectorial entre puntos (zigzag etéreo de Maxi).
        /// Material aparte: LineMat se comparte con los halos y Instance
        /// mataria el color del rayo.</summary>
        public static void Bolt(List<Vector3> pts, Color c, float time)
        {
            var go = new GameObject("OPBolt");
            var lr = go.AddComponent<LineRenderer>();
            // Each bolt gets its own copy, so setting its colour below leaves the source material
            // and other bolts unchanged. The Fader destroys the copy with the bolt.
            lr.material = new Material(NewTowers.LightningMat != null
                ? NewTowers.LightningMat : LineMat());
            if (lr.sharedMaterial.HasProperty("_Color"))
                lr.sharedMaterial.color = new Color(c.r * 4f, c.g * 4f, c.b * 2f, 1f);
            lr.useWorldSpace = true;
            lr.widthMultiplier = 0.07f;
            lr.startColor = lr.endColor = c;
            // subdividir para que se quebre
            var final = new List<Vector3>();
            // Each segment gives 6 vertices, so 3 input points make 2*6+1 = 13 vertices. A single
            // point gives one vertex.
            for (int i = 0; i < pts.Count - 1; i++)
            {
                Vector3 a = pts[i], b = pts[i + 1];
                int seg = 6;
                for (int s = 0; s < seg; s++)
                {
                    Vector3 np = Vector3.Lerp(a, b, s / (float)seg);
                    // The segment start stays exact so the bolt still passes through every given
                    // point. Only the inner vertices jitter, by up to 0.18 units.
                    if (s > 0) np += Random.insideUnitSphere * 0.18f;
                    final.Add(np);
                }
            }
            // pts must not be empty, because this index throws on an empty list. It adds the final
            // point unjittered.
            final.Add(pts[pts.Count - 1]);
            lr.positionCount = final.Count;
            lr.SetPositions(final.ToArray());
            var f = go.AddComponent<Fader>();
            // This is not a ring, so Fader only fades the colour and keeps these positions.
            f.Init(lr, time, Vector3.zero, 0f, false);
            f.own = lr.sharedMaterial;
        }

        /// <summary>Rayo recto (Maxi).</summary>
        public static void Beam(Vector3 a, Vector3 b, Color c, float width,
                                float time)
        {
            var go = new GameObject("OPBeam");
            var lr = go.AddComponent<LineRenderer>();
            lr.material = LineMat();
            lr.useWorldSpace = true;
            lr.positionCount = 2;
            lr.SetPosition(0, a);
            lr.SetPosition(1, b);
            lr.widthMultiplier = width;
            lr.startColor = lr.endColor = c;
            var f = go.AddComponent<Fader>();
            f.Init(lr, time, Vector3.zero, 0f, false);
        }

        /// <summary>Domo: varios arcos vectoriales desde el borde hacia
        /// arriba (rey de los piratas / ataque especial de Bosalino).
        /// Solo arcos, nada de puntos (como Oedo).</summary>
        public static void Dome(Vector3 center, float r, Color c, float time)
        {
            const int ARCS = 6;
            for (int i = 0; i < ARCS; i++)
            {
                // The phase runs from 0 to 75 degrees in 15-degree steps and never reaches 90, so
                // the top ring keeps some width: at i=5 its radius is about 0.26r at a height of
                // about 0.58r.
                float ph = i / (float)ARCS * Mathf.PI * 0.5f;
                Ring(center + Vector3.up * Mathf.Sin(ph) * r * 0.6f,
                     r * Mathf.Cos(ph), new Color(c.r, c.g, c.b), time, 0.05f);
            }
        }

        /// <summary>Colorea los VFX del juego (tinte vectorial).</summary>
        public static void Recolor(GameObject go, Color c)
        {
            // Passing true includes inactive children, so parts that are switched off are tinted
            // before they appear.
            foreach (var ps in go.GetComponentsInChildren<ParticleSystem>(true))
            {
                var m = ps.main;
                m.startColor = c;
            }
            foreach (var tr in go.GetComponentsInChildren<TrailRenderer>(true))
            {
                tr.startColor = c;
                // Trails fade to fully transparent at their tail.
                tr.endColor = new Color(c.r, c.g, c.b, 0f);
                if (tr.material.HasProperty("_Color"))
                    tr.material.color = new Color(c.r * 4f, c.g * 4f, c.b, 1f);
            }
            foreach (var lr in go.GetComponentsInChildren<LineRenderer>(true))
                lr.startColor = lr.endColor = c;
            foreach (var mr in go.GetComponentsInChildren<MeshRenderer>(true))
                if (mr.material.HasProperty("_Color"))
                    mr.material.color = c;
            foreach (var lt in go.GetComponentsInChildren<Light>(true))
                lt.color = c;
        }
    }

    /// <summary>Gira y encoge hasta desaparecer.</summary>
    public class SpinFade : MonoBehaviour
    {
        float speed, time, t;
        Vector3 s0;
        public void Init(float sp, float tm) { speed = sp; time = tm; s0 = transform.localScale; }
        void Update()
        {
            t += Time.deltaTime;
            // A time of zero or less removes the object on its first frame.
            if (t >= time) { Destroy(gameObject); return; }
            transform.Rotate(0, speed * Time.deltaTime, 0);
            // The scale shrinks linearly to 40% of its starting value.
            transform.localScale = s0 * (1f - 0.6f * t / time);
        }
    }

    /// <summary>Fade de alfa de un vector-efecto (no toca el material
    /// compartido, asi que no pinta de mas).</summary>
    public class Fader : MonoBehaviour
    {
        LineRenderer lr;
        float time, t;
        Vector3 center;
        float radius;
        bool ring;
        Color c0;
        public Material own;   // material propio del efecto, que se va con el

        public void Init(LineRenderer l, float tm, Vector3 ctr, float r, bool isRing)
        {
            lr = l; time = tm; center = ctr; radius = r; ring = isRing;
            c0 = l.startColor;
            // This runs once before the first frame, so the ring vertices start on the circle
            // rather than at their default positions.
            Step();
        }

        void Update()
        {
            t += Time.deltaTime;
            if (t >= time) { Destroy(gameObject); if (own != null) Destroy(own); return; }
            Step();
        }

        void Step()
        {
            float a = t / time;
            // Alpha falls linearly from 1 to 0, and the original alpha of c0 is ignored.
            Color c = new Color(c0.r, c0.g, c0.b, 1f - a);
            lr.startColor = lr.endColor = c;
            if (ring)
            {
                // The square root makes the ring grow quickly at first: at a=0.25 the radius is
                // 0.35r + 0.65r*0.5 = 0.675r.
                float rr = Mathf.Lerp(radius * 0.35f, radius, Mathf.Sqrt(a));
                for (int i = 0; i < lr.positionCount; i++)
                {
                    // Vertices cover the full turn without repeating the first, because the loop
                    // setting closes the circle. The circle lies flat in XZ at the center's
                    // height.
                    float ang = i / (float)lr.positionCount * Mathf.PI * 2f;
                    lr.SetPosition(i, center + new Vector3(Mathf.Cos(ang) * rr, 0,
                                                           Mathf.Sin(ang) * rr));
                }
            }
        }
    }
}
