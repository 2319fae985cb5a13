/*
 * Starts a game run unattended, writes diagnostic output to the folder named by the OPT_DUMP
 * environment variable, then quits. Update clicks the play menu once about six seconds after
 * launch. Loading GameScene then starts the Run coroutine. Run writes a text dump of each build
 * button, its tower prefab and that prefab's UI object. It then renders each buildable prefab from
 * two angles into PNG files, captures a screenshot and closes the application. Path and Tree
 * format the hierarchy text recursively.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RogueTowerOP {
    public class Dump : MonoBehaviour {
        /// <summary>
        /// The variable is read on each access, so it must be set before Run reaches
        /// Directory.CreateDirectory.
        /// </summary>
        public static string Dir
        {
            get { return Environment.GetEnvironmentVariable("OPT_DUMP"); }
        }

        /// <summary>
        /// Muting the listener silences the whole run. The handler stays subscribed, so Run starts
        /// again each time a scene named GameScene loads.
        /// </summary>
        void Start() {
            AudioListener.volume = 0f;
            SceneManager.sceneLoaded += (s, m) => {
                if (s.name == "GameScene") {
                    StartCoroutine(Run());
                }
            };
        }

        /// <summary>
        /// Guards Update so that StartGame is called only once.
        /// </summary>
        bool started;
        void Update() {
            // The six-second wait is measured in real time since startup, so it does not depend on
            // the time scale.
            if (started || Time.realtimeSinceStartup < 6f) {
                return;
            }
            // FindObjectsOfTypeAll also returns assets and prefabs. The scene.IsValid filter keeps
            // only a PlayMenu that lives in a loaded scene.
            PlayMenu m = Resources.FindObjectsOfTypeAll<PlayMenu>().FirstOrDefault(p => p.gameObject.scene.IsValid());
            if (m != null) {
                started = true;
                m.StartGame(1);
            }
        }

        /// <summary>
        /// Cached accessors for private fields: the prefab a build button places, and the UI object
        /// a tower holds.
        /// </summary>
        static readonly AccessTools.FieldRef<BuildButtonUI, GameObject> bbTower = AccessTools.FieldRefAccess<BuildButtonUI, GameObject>("tower");
        static readonly AccessTools.FieldRef<Tower, GameObject> towerUI = AccessTools.FieldRefAccess<Tower, GameObject>("towerUI");

        IEnumerator Run() {
            // The two-second wait lets the game scene set itself up before anything is read.
            yield return new WaitForSeconds(2f);
            string dir = Dir;
            Directory.CreateDirectory(dir);

            // hierarchy dump
            StringBuilder sb = new StringBuilder();
            // Shared by the text dump and the render loop. When Add returns false, a prefab or UI
            // object already written for an earlier button is skipped, so two buttons for the same
            // tower print the prefab once.
            HashSet<GameObject> towers = new HashSet<GameObject>();
            foreach (BuildButtonUI b in Resources.FindObjectsOfTypeAll<BuildButtonUI>().Where(b => b.gameObject.scene.IsValid())) {
                GameObject tower = bbTower(b);
                sb.AppendLine("#### BUTTON " + Path(b.transform) + " active=" + b.gameObject.activeSelf + " -> " + (tower != null ? tower.name : "null"));
                Tree(b.transform, sb, 1, false);
                if (tower != null && towers.Add(tower)) {
                    sb.AppendLine("#### PREFAB " + tower.name);
                    Tree(tower.transform, sb, 1, true);
                    Tower t = tower.GetComponent<Tower>();
                    // UI objects go into the same set as prefabs, which is why the render loop
                    // below filters by IBuildable.
                    if (t != null && towerUI(t) != null && towers.Add(towerUI(t))) {
                        sb.AppendLine("#### TOWERUI " + towerUI(t).name);
                        Tree(towerUI(t).transform, sb, 1, false);
                    }
                }
            }
            File.WriteAllText(System.IO.Path.Combine(dir, "hierarchy.txt"), sb.ToString());

            // towers 3D renders from 2 angles
            GameObject camGo = new GameObject("dumpcam");
            Camera cam = camGo.AddComponent<Camera>();
            cam.clearFlags = CameraClearFlags.SolidColor;
            cam.backgroundColor = new Color(0.25f, 0.3f, 0.35f);
            cam.fieldOfView = 30f;
            cam.enabled = false;
            RenderTexture rt = new RenderTexture(384, 384, 24);
            cam.targetTexture = rt;
            // Only objects with an IBuildable component are rendered, which leaves out the UI
            // objects gathered above.
            foreach (GameObject tower in towers.Where(g => g.GetComponent<IBuildable>() != null)) {
                // Each clone is placed far above the origin so it stands alone in front of the
                // camera. Its scripts are disabled so it runs no game logic while being
                // photographed.
                GameObject clone = UnityEngine.Object.Instantiate(tower, new Vector3(0f, 300f, 0f), Quaternion.identity);
                foreach (MonoBehaviour mb in clone.GetComponentsInChildren<MonoBehaviour>()) {
                    mb.enabled = false;
                }
                // The bounds start as a one-unit box at the clone's position and grow around every
                // renderer that is not a particle renderer.
                Bounds bounds = new Bounds(clone.transform.position, Vector3.one);
                foreach (Renderer r in clone.GetComponentsInChildren<Renderer>()) {
                    if (!(r is ParticleSystemRenderer)) {
                        bounds.Encapsulate(r.bounds);
                    }
                }
                // size is the half-diagonal of the bounds, and the camera stands size times 4.2
                // from the centre; for example, a size of 2 puts it 8.4 units away.
                float size = bounds.extents.magnitude;
                for (int a = 0; a < 2; a++) {
                    // Both views look down at 25 degrees, and the second is turned 180 degrees
                    // around from the first (yaw 45 and then 225).
                    Vector3 off = Quaternion.Euler(25f, 45 + a * 180, 0f) * Vector3.back;
                    camGo.transform.position = bounds.center - off * size * 4.2f;
                    camGo.transform.LookAt(bounds.center);
                    // The camera stays disabled and is drawn by hand into the render texture.
                    // ReadPixels copies from whichever render texture is active, so rt is made
                    // active for the read and reset afterwards. Files are named after the prefab
                    // with suffix 0 or 1.
                    cam.Render();
                    RenderTexture.active = rt;
                    Texture2D img = new Texture2D(384, 384, TextureFormat.RGB24, false);
                    img.ReadPixels(new Rect(0, 0, 384, 384), 0, 0);
                    img.Apply();
                    File.WriteAllBytes(System.IO.Path.Combine(dir, tower.name + "_" + a + ".png"), img.EncodeToPNG());
                    RenderTexture.active = null;
                }
                // DestroyImmediate removes the clone before the next one is placed at the same
                // point.
                UnityEngine.Object.DestroyImmediate(clone);
            }

            // screenshot of the real game
            yield return new WaitForEndOfFrame();
            ScreenCapture.CaptureScreenshot(System.IO.Path.Combine(dir, "screen.png"));
            yield return new WaitForSeconds(1f);
            Plugin.Log.LogInfo("DUMP listo");
            Application.Quit();
        }

        /// <summary>
        /// Builds a slash-separated path from the scene root down to t by recursing through the
        /// parents.
        /// </summary>
        static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

        /// <summary>
        /// Appends one line per transform, indented two spaces per depth level, with inactive
        /// objects marked [off] and the names of its components listed. It then recurses into every
        /// child at depth plus one. With details set, extra indented lines describe meshes,
        /// materials, particle systems and Tower stats.
        /// </summary>
        static void Tree(Transform t, StringBuilder sb, int depth, bool details) {
            string pad = new string(' ', depth * 2);
            sb.Append(pad).Append(t.name).Append(t.gameObject.activeSelf ? "" : " [off]").Append(" pos=" + t.localPosition + " rot=" + t.localEulerAngles + " scale=" + t.localScale + "  ");
            // Null entries in the component list print as "null" instead of breaking the join.
            sb.AppendLine(string.Join(", ", t.GetComponents<Component>().Select(c => c == null ? "null" : c.GetType().Name)));
            if (details) {
                foreach (MeshFilter mf in t.GetComponents<MeshFilter>()) {
                    // Unity's bool conversion skips meshes and materials that are missing or
                    // destroyed.
                    if (mf.sharedMesh) {
                        sb.AppendLine(pad + "  mesh " + mf.sharedMesh.name + " v=" + mf.sharedMesh.vertexCount + " b=" + mf.sharedMesh.bounds + " uv=" + mf.sharedMesh.uv.Length + " col=" + mf.sharedMesh.colors.Length);
                    }
                }
                foreach (Renderer r in t.GetComponents<Renderer>()) {
                    foreach (Material m in r.sharedMaterials) {
                        if (m) {
                            Texture tx = m.mainTexture;
                            sb.AppendLine(pad + "  mat " + m.name + " shader=" + m.shader.name + " color=" + (m.HasProperty("_Color") ? m.color.ToString() : "-") + " tex=" + (tx ? tx.name + " " + tx.width + "x" + tx.height + " " + tx.filterMode : "none") + " kw=" + string.Join(" ", m.shaderKeywords));
                        }
                    }
                }
                foreach (ParticleSystem ps in t.GetComponents<ParticleSystem>()) {
                    ParticleSystem.MainModule main = ps.main;
                    // Only the constant parts of the size, speed and lifetime curves are printed.
                    sb.AppendLine(pad + "  ps startColor=" + main.startColor.mode + ":" + main.startColor.color + "/" + main.startColor.colorMin + "-" + main.startColor.colorMax + " col=" + ps.colorOverLifetime.enabled + " size=" + main.startSize.constant + " speed=" + main.startSpeed.constant + " life=" + main.startLifetime.constant);
                    if (ps.colorOverLifetime.enabled) {
                        ParticleSystem.MinMaxGradient g = ps.colorOverLifetime.color;
                        // Both gradient and gradientMax are printed as color@time keys, and a null
                        // gradient prints as empty.
                        sb.AppendLine(pad + "    colGrad mode=" + g.mode + " keys=" + (g.gradient != null ? string.Join(" ", g.gradient.colorKeys.Select(k => k.color.ToString() + "@" + k.time)) : "") + " max=" + (g.gradientMax != null ? string.Join(" ", g.gradientMax.colorKeys.Select(k => k.color.ToString() + "@" + k.time)) : ""));
                    }
                }
                foreach (Tower tw in t.GetComponents<Tower>()) {
                    // Traverse reads each named field by reflection, so the listed stats and the
                    // turret, muzzle and projectile references print whatever their access level.
                    // The ?. operator prints an empty name when a reference is null.
                    sb.AppendLine(pad + "  tower type=" + tw.towerType + " rpm=" + tw.rpm + " " + string.Join(" ", new[] { "baseDamage", "baseHealthDamage", "baseArmorDamage", "baseShieldDamage", "baseRange", "baseSlowPercentage", "baseBleedPercentage", "baseBurnPercentage", "basePoisonPercentage", "baseBlastRadius", "projectileSpeed" }.Select(f => f + "=" + Traverse.Create(tw).Field(f).GetValue()))
                        + " mana=" + tw.consumesMana + "/" + tw.manaConsumptionRate + " turret=" + Traverse.Create(tw).Field("turret").GetValue<GameObject>()?.name + " muzzle=" + Traverse.Create(tw).Field("muzzle").GetValue<Transform>()?.name + " proj=" + Traverse.Create(tw).Field("projectile").GetValue<GameObject>()?.name);
                }
            }
            for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), sb, depth + 1, details);
        }
    }
}
