/*
 * Gives listed building types alternative voxel character looks, matched by the building's
 * GameObject name once Clean has run on it. Harmony postfixes on Start call ApplyDefault, which
 * attaches an OPSkin and applies the skin stored in config for that type. Postfixes on the
 * building panels add a button cloned from the demolish button. The button calls OPSkin.Next,
 * which also writes the choice back to config, so later buildings of that type start with it.
 * OPSkin hides the original renderers instead of removing them, builds figures from meshes cached
 * per id, and restores its saved originals before each new skin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;
using UnityEngine.UI;

namespace RogueTowerOP
{
    /// <summary>
    /// One selectable look; Model, Pedestal and Orbiter are factories that Skins.Figure calls only
    /// when its cache has no mesh for the id.
    /// </summary>
    public class SkinDef
    {
        /// <summary>
        /// Id is both the stored config value and the Figure cache key, so ids must differ across
        /// All; Base must equal a building's name after Clean.
        /// </summary>
        public string Id, Name, Base;
        public Func<VoxelModel> Model;
        /// <summary>
        /// Used only when Recolor is set, as the two ends of a random-between-two-colors particle
        /// start color.
        /// </summary>
        public Color Flame1, Flame2;
        public bool Recolor;
        public Func<VoxelModel> Pedestal;
        /// <summary>
        /// Extra height added above the pedestal top, both for placing the figure and for the
        /// collider height.
        /// </summary>
        public float Lift;
        public Func<VoxelModel> Orbiter;
        /// <summary>
        /// These scale the particle values saved before any skin, not the current ones, so
        /// reapplying never compounds; Caesar's 1.35 on an original size of 2 gives 2.7.
        /// </summary>
        public float SizeMult = 1f, SpeedMult = 1f;
    }

    public static class Skins
    {
        /// <summary>
        /// Order inside each Base matters: the first entry is the config default and Next steps
        /// through the entries in this order, then back to the original look.
        /// </summary>
        public static readonly List<SkinDef> All = new List<SkinDef>
        {
            new SkinDef { Id = "ace", Name = "Ace", Base = "FlameThrower", Model = Characters.Ace,
                Pedestal = Characters.EmberBase, Recolor = true,
                Flame1 = new Color(1f, 0.32f, 0.08f), Flame2 = new Color(1f, 0.72f, 0.15f) },
            new SkinDef { Id = "sabo", Name = "Sabo", Base = "FlameThrower", Model = Characters.Sabo,
                Pedestal = Characters.EmberBase, Recolor = true,
                Flame1 = new Color(0.25f, 0.62f, 1f), Flame2 = new Color(1f, 0.66f, 0.2f) },
            new SkinDef { Id = "magellan", Name = "Magellan", Base = "PoisonSprayer", Model = Characters.Magellan,
                Pedestal = Characters.GooBase, Recolor = true,
                Flame1 = new Color(0.55f, 0.12f, 0.8f), Flame2 = new Color(0.82f, 0.35f, 0.95f) },
            new SkinDef { Id = "caesar", Name = "Caesar", Base = "PoisonSprayer", Model = Characters.Caesar,
                Pedestal = Characters.GooBase, Recolor = true,
                Flame1 = new Color(0.78f, 0.72f, 0.98f), Flame2 = new Color(0.62f, 0.9f, 0.62f),
                SizeMult = 1.35f, SpeedMult = 0.75f },
            new SkinDef { Id = "usopp", Name = "Usopp", Base = "CrossbowTower", Model = Characters.Usopp,
                Pedestal = Characters.WoodBase },
            new SkinDef { Id = "aokiji", Name = "Aokiji", Base = "FrostTower", Model = Characters.Aokiji,
                Pedestal = Characters.IceBase },
            new SkinDef { Id = "garp", Name = "Garp", Base = "Morter", Model = Characters.Garp,
                Pedestal = Characters.CannonballBase },
            new SkinDef { Id = "franky", Name = "Franky", Base = "Cannon", Model = Characters.Franky,
                Pedestal = Characters.SteelBase },
            new SkinDef { Id = "moria", Name = "Moria", Base = "VampireLair", Model = Characters.Moria,
                Pedestal = Characters.TombBase },
            new SkinDef { Id = "perona", Name = "Perona", Base = "HauntedHouse", Model = Characters.Perona,
                Pedestal = Characters.PinkBase, Lift = 0.06f, Orbiter = Characters.Hollow },
            new SkinDef { Id = "nami", Name = "Nami", Base = "Mine", Model = Characters.Nami,
                Pedestal = Characters.MineBase },
            new SkinDef { Id = "vegapunk", Name = "Vegapunk", Base = "University", Model = Characters.Vegapunk,
                Pedestal = Characters.LabBase },
            new SkinDef { Id = "coby", Name = "Coby", Base = "Encampment", Model = Characters.Coby,
                Pedestal = Characters.MarineBase },
        };

        /// <summary>
        /// Keyed by Base and filled only by BindConfig; Default and SetDefault do nothing useful
        /// for a type missing here.
        /// </summary>
        private static readonly Dictionary<string, ConfigEntry<string>> defaults = new Dictionary<string, ConfigEntry<string>>();
        /// <summary>
        /// Shared by every building, so each id builds its mesh once and all copies reuse that mesh
        /// and material.
        /// </summary>
        private static readonly Dictionary<string, (Mesh, Material, VoxelModel)> cache = new Dictionary<string, (Mesh, Material, VoxelModel)>();

        /// <summary>
        /// Unity adds "(Clone)" to instantiated objects, so "Mine(Clone)" becomes "Mine" and
        /// matches a Base.
        /// </summary>
        public static string Clean(string n)
        {
            return n.Replace("(Clone)", "").Trim();
        }

        public static List<SkinDef> For(string baseName)
        {
            return All.Where(s => s.Base == baseName).ToList();
        }

        /// <summary>
        /// Binds one entry per distinct Base, defaulting to that type's first skin; the description
        /// lists "original" plus every id.
        /// </summary>
        public static void BindConfig(ConfigFile cfg)
        {
            foreach (string b in All.Select(s => s.Base).Distinct())
            {
                defaults[b] = cfg.Bind("Skins", b, For(b)[0].Id,
                    "Skin con la que salen las construcciones nuevas de este tipo (" +
                    string.Join(", ", new[] { "original" }.Concat(For(b).Select(s => s.Id))) +
                    "). Cambia sola al elegir otra.");
            }
        }

        /// <summary>
        /// Returns null, meaning the unskinned look, for a type with no entry and for a stored
        /// value that matches no id, "original" included.
        /// </summary>
        public static SkinDef Default(string t)
        {
            ConfigEntry<string> e;
            return defaults.TryGetValue(t, out e) ? For(t).FirstOrDefault(s => s.Id == e.Value) : null;
        }

        public static void SetDefault(string t, SkinDef s)
        {
            ConfigEntry<string> e;
            if (defaults.TryGetValue(t, out e)) e.Value = s == null ? "original" : s.Id;
        }

        /// <summary>
        /// Buildings with an OPTower and types without skins are skipped; an existing OPSkin is
        /// reused, so a second call reapplies instead of stacking. Errors are logged so the
        /// building's own Start is not broken.
        /// </summary>
        public static void ApplyDefault(GameObject go)
        {
            if (!Plugin.Enabled || go == null || go.GetComponent<OPTower>() != null) return;
            string name = Clean(go.name);
            if (For(name).Count == 0) return;
            var k = go.GetComponent<OPSkin>() ?? go.AddComponent<OPSkin>();
            try { k.Apply(Default(name)); }
            catch (Exception e) { Plugin.Log.LogError("Skin " + name + ": " + e); }
        }

        private static Material baseMat;
        /// <summary>
        /// Copies the material of the first loaded Tower that has a MeshRenderer, or else uses the
        /// Standard shader, and keeps it for every figure afterwards.
        /// </summary>
        public static Material BaseMaterial()
        {
            if (baseMat != null) return baseMat;
            var t = Resources.FindObjectsOfTypeAll<Tower>().FirstOrDefault(x => x.GetComponentInChildren<MeshRenderer>() != null);
            var src = t != null ? t.GetComponentInChildren<MeshRenderer>().sharedMaterial : null;
            baseMat = src != null ? new Material(src) : new Material(Shader.Find("Standard"));
            return baseMat;
        }

        public const float FigureScale = 1.05f;

        /// <summary>
        /// On a cache miss, or once the cached mesh has been destroyed, the model is built,
        /// instantiated as a temporary object to get its mesh and material, and that object is
        /// destroyed right away. Later calls only create a bare object that shares the cached mesh
        /// and return the cached model for its muzzle and height data.
        /// </summary>
        public static GameObject Figure(string id, Func<VoxelModel> make, Transform parent, out VoxelModel model)
        {
            (Mesh, Material, VoxelModel) e;
            if (!cache.TryGetValue(id, out e) || e.Item1 == null)
            {
                var b = make();
                var tmp = b.Instantiate("tmp", BaseMaterial());
                e = (tmp.GetComponent<MeshFilter>().sharedMesh, tmp.GetComponent<MeshRenderer>().sharedMaterial, b);
                UnityEngine.Object.DestroyImmediate(tmp);
                cache[id] = e;
            }
            var go = new GameObject("OPFigure_" + id);
            go.AddComponent<MeshFilter>().sharedMesh = e.Item1;
            go.AddComponent<MeshRenderer>().sharedMaterial = e.Item2;
            go.transform.SetParent(parent, false);
            model = e.Item3;
            return go;
        }

        /// <summary>
        /// Only shrinks the collider and keeps its bottom fixed, with a minimum height of 0.3. With
        /// center.y 1, size.y 2 and height 1.2, the bottom is 0, so size.y becomes 1.2 and center.y
        /// 0.6. A height of 2.5 leaves the collider unchanged.
        /// </summary>
        public static void FitCollider(BoxCollider col, Vector3 center, Vector3 size, float height)
        {
            float bottom = center.y - size.y / 2f;
            float h = Mathf.Max(0.3f, height - bottom);
            if (h >= size.y) return;
            col.size = new Vector3(size.x, h, size.z);
            col.center = new Vector3(center.x, bottom + h / 2f, center.z);
        }

        /// <summary>
        /// Finds the highest point of the active meshes under root, in root's local space, skipping
        /// added figures and pedestals. The floor is 0.3 and the result sits 0.02 below the top
        /// found.
        /// </summary>
        public static float ArtTop(Transform root)
        {
            float top = 0.3f;
            foreach (var m in root.GetComponentsInChildren<MeshRenderer>(false))
            {
                if (m.name.StartsWith("OPFigure") || m.name.StartsWith("OPPed")) continue;
                var mf = m.GetComponent<MeshFilter>();
                if (mf == null || mf.sharedMesh == null) continue;
                var b = mf.sharedMesh.bounds;
                // Bit 0 picks the x sign and bit 1 picks the z sign, with y always at +extents, so
                // the four values are the corners of the top face of the bounds; i=3 gives (+x,
                // +z).
                for (int i = 0; i < 4; i++)
                {
                    Vector3 c = b.center + new Vector3((i & 1) == 0 ? -b.extents.x : b.extents.x, b.extents.y,
                        (i & 2) == 0 ? -b.extents.z : b.extents.z);
                    // Goes through world space so that every nested position, rotation and scale
                    // between the mesh and root is included.
                    top = Mathf.Max(top, root.InverseTransformPoint(m.transform.TransformPoint(c)).y);
                }
            }
            return top - 0.02f;
        }
    }

    public class OPSkin : MonoBehaviour
    {
        public SkinDef Current;
        /// <summary>
        /// The cleaned name, compared against SkinDef.Base.
        /// </summary>
        public string Key { get { return Skins.Clean(name); } }
        private GameObject figureGo, pedestalGo;
        private BoxCollider col;
        private Vector3 colCenter, colSize;
        /// <summary>
        /// Originals are captured once, on the first Apply before anything is changed; each later
        /// Apply restores from them.
        /// </summary>
        private bool saved;
        private Vector3 muzzleOrig;
        private Vector3 turretOrig;
        private bool vertOrig;
        private ParticleSystem.MinMaxGradient colOrig;
        private float sizeOrig, speedOrig;
        private readonly List<GameObject> orbiters = new List<GameObject>();
        private readonly List<GameObject> hidden = new List<GameObject>();
        private readonly List<Renderer> hiddenR = new List<Renderer>();
        /// <summary>
        /// Reads and writes private Tower fields through references resolved once per type.
        /// </summary>
        private static readonly AccessTools.FieldRef<Tower, GameObject> turretF = AccessTools.FieldRefAccess<Tower, GameObject>("turret");
        private static readonly AccessTools.FieldRef<Tower, Transform> muzzleF = AccessTools.FieldRefAccess<Tower, Transform>("muzzle");
        private static readonly AccessTools.FieldRef<Tower, bool> vertF = AccessTools.FieldRefAccess<Tower, bool>("towerVerticalyAims");

        /// <summary>
        /// The order is fixed: capture the originals once, tear down the previous skin, restore
        /// every original, then build the new skin. A null skin stops after the restore.
        /// </summary>
        public void Apply(SkinDef s)
        {
            var tower = GetComponent<Tower>();
            GameObject turret = tower != null ? turretF(tower) : null;
            var muzzle = tower != null ? muzzleF(tower) : null;
            var ps = muzzle != null ? muzzle.GetComponentInChildren<ParticleSystem>(true) : null;
            if (!saved)
            {
                saved = true;
                if (muzzle != null) muzzleOrig = muzzle.localPosition;
                if (turret != null) turretOrig = turret.transform.localPosition;
                if (tower != null) vertOrig = vertF(tower);
                if (ps != null)
                {
                    var m = ps.main;
                    colOrig = m.startColor; sizeOrig = m.startSizeMultiplier; speedOrig = m.startSpeedMultiplier;
                }
                col = GetComponent<BoxCollider>();
                if (col != null) { colCenter = col.center; colSize = col.size; }
            }
            // Destroy only takes effect at the end of the frame, so the old objects still exist
            // for the rest of this call; their names keep the OP prefixes that the renderer loop
            // and ArtTop skip.
            if (figureGo != null) { figureGo.name = "OPFigure_old"; UnityEngine.Object.Destroy(figureGo); figureGo = null; }
            if (pedestalGo != null) { pedestalGo.name = "OPPed_old"; UnityEngine.Object.Destroy(pedestalGo); pedestalGo = null; }
            foreach (var o in orbiters) if (o) UnityEngine.Object.Destroy(o);
            orbiters.Clear();
            foreach (var h in hidden) if (h) h.SetActive(true);
            hidden.Clear();
            foreach (var r in hiddenR) if (r) r.enabled = true;
            hiddenR.Clear();
            // The collider, turret, muzzle and aim flag go back to their originals first, so the
            // placement and FitCollider below always start from unskinned values.
            if (col != null) { col.center = colCenter; col.size = colSize; }
            if (turret != null) turret.transform.localPosition = turretOrig;
            if (muzzle != null) muzzle.localPosition = muzzleOrig;
            if (tower != null) vertF(tower) = vertOrig;
            if (ps != null)
            {
                var m = ps.main;
                m.startColor = colOrig; m.startSizeMultiplier = sizeOrig; m.startSpeedMultiplier = speedOrig;
            }

            Current = s;
            // A null skin means the original look, which the restore above has already produced.
            if (s == null) return;

            // El cuerpo original queda oculto pero vivo: el disparo, la puntería y
            // el código de cada torre siguen funcionando. El humo de la chimenea no
            // es del cuerpo y se queda.
            foreach (var r in GetComponentsInChildren<Renderer>(true))
            {
                // Renderers that are already disabled are left out so they stay off after a
                // restore; particle and other non-mesh renderers stay visible.
                if (!r.enabled || !(r is MeshRenderer || r is SkinnedMeshRenderer)) continue;
                if (!r.name.StartsWith("OP")) { r.enabled = false; hiddenR.Add(r); }
            }

            float topY;
            if (s.Pedestal != null)
            {
                VoxelModel pm;
                pedestalGo = Skins.Figure(s.Id + "_ped", s.Pedestal, transform, out pm);
                pedestalGo.name = "OPPed";
                pedestalGo.transform.localPosition = Vector3.zero;
                // TopY is in model units and is scaled by the voxel size, as in the collider height
                // below. For example, TopY 10 gives 0.6 local units.
                topY = pm.TopY * VoxelModel.Size;
            }
            else
            {
                // Sin pieza propia el personaje se pone a la altura de la torreta o,
                // si no la hay, sobre lo mas alto del modelo original.
                topY = turret != null ? turret.transform.localPosition.y : Skins.ArtTop(transform);
            }
            // With a turret the figure is parented to it and turns with the aim; otherwise it
            // hangs from the building root.
            var parent = turret != null ? turret.transform : transform;

            if (turret != null)
            {
                // Only the height changes, to the pedestal top plus Lift; x and z stay at the
                // saved original.
                turret.transform.localPosition = new Vector3(turretOrig.x, topY + s.Lift, turretOrig.z);
                // Pitch and roll are cleared and vertical aiming is turned off, so the figure
                // stays upright while it turns.
                turret.transform.rotation = Quaternion.Euler(0f, turret.transform.eulerAngles.y, 0f);
                vertF(tower) = false;
            }

            VoxelModel model;
            figureGo = Skins.Figure(s.Id, s.Model, parent, out model);
            figureGo.name = "OPFigure";
            figureGo.transform.localRotation = Quaternion.identity;
            figureGo.transform.localScale = Vector3.one * Skins.FigureScale;
            // A turret already sits at topY plus Lift, so the figure goes at its origin; without
            // one, the figure itself is raised.
            figureGo.transform.localPosition = turret != null ? Vector3.zero : new Vector3(0f, topY + s.Lift, 0f);
            // Sin torreta propia el personaje mira hacia la camara.
            if (turret == null && Camera.main != null)
            {
                Vector3 f = Camera.main.transform.forward;
                // The yaw turns the figure's forward axis against the camera's view; a camera
                // looking along +z gives about 180 degrees, so the figure faces the camera.
                figureGo.transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(-f.x, -f.z) * Mathf.Rad2Deg, 0f);
            }

            // Moves the muzzle to the model's muzzle voxel, scaled like the figure.
            if (muzzle != null) muzzle.localPosition = VoxelModel.ToLocal(model.Muzzle) * Skins.FigureScale;
            if (ps != null && s.Recolor)
            {
                var m = ps.main;
                m.startColor = new ParticleSystem.MinMaxGradient(s.Flame1, s.Flame2);
                // Multiplies the saved originals, so switching between recolored skins does not
                // compound.
                m.startSizeMultiplier = sizeOrig * s.SizeMult;
                m.startSpeedMultiplier = speedOrig * s.SpeedMult;
            }

            // El colisionador se recorta hasta el techo del personaje si este es mas bajo.
            if (col != null) Skins.FitCollider(col, colCenter, colSize,
                topY + s.Lift + (model.MaxY + 1) * VoxelModel.Size * Skins.FigureScale);

            if (s.Orbiter != null)
            {
                // Three orbiters share one cached mesh; Update sets their positions every frame.
                for (int i = 0; i < 3; i++)
                {
                    var g = Skins.Figure(s.Id + "_orb", s.Orbiter, transform, out _);
                    g.name = "OPFigure_orb";
                    orbiters.Add(g);
                }
            }
        }

        private void Hide(Transform t)
        {
            if (t == null || !t.gameObject.activeSelf) return;
            t.gameObject.SetActive(false);
            hidden.Add(t.gameObject);
        }

        /// <summary>
        /// Spaces the orbiters 2π/count apart on a circle of radius 0.55, turning at 1.4 rad/s.
        /// Each bobs by 0.08 at 3 rad/s with a phase offset of i. They float 0.45 above the
        /// figure's local y, or at 0.8 when there is no figure.
        /// </summary>
        private void Update()
        {
            if (orbiters.Count == 0) return;
            float cy = figureGo != null ? figureGo.transform.localPosition.y + 0.45f : 0.8f;
            for (int i = 0; i < orbiters.Count; i++)
            {
                // Entries destroyed outside this component are skipped.
                if (!orbiters[i]) continue;
                float a = Time.time * 1.4f + i * Mathf.PI * 2f / orbiters.Count;
                orbiters[i].transform.localPosition = new Vector3(
                    Mathf.Cos(a) * 0.55f, cy + Mathf.Sin(Time.time * 3f + i) * 0.08f, Mathf.Sin(a) * 0.55f);
                orbiters[i].transform.localRotation = Quaternion.Euler(0f, -a * Mathf.Rad2Deg, 0f);
            }
        }

        /// <summary>
        /// Cycles from original through each skin in list order and back to original; with two
        /// skins, index 1 moves to 2, which is out of range and gives null. A Current not in the
        /// list gives IndexOf -1 and moves to the first skin. The choice is saved as the new
        /// default.
        /// </summary>
        public void Next()
        {
            var all = Skins.For(Key);
            int i = Current == null ? -1 : all.IndexOf(Current);
            i++;
            SkinDef n = i >= all.Count ? null : all[i];
            Apply(n);
            Skins.SetDefault(Key, n);
        }

        /// <summary>
        /// Text shown on the button after "Skin: ".
        /// </summary>
        public string Label { get { return Current != null ? Current.Name : "Original"; } }
    }

    /// <summary>
    /// These postfixes run after the game's own Start, so the building is already set up when the
    /// skin is applied.
    /// </summary>
    [HarmonyPatch(typeof(Tower), "Start")]
    internal static class Tower_Start_Skin
    {
        private static void Postfix(Tower __instance)
        {
            Skins.ApplyDefault(__instance.gameObject);
        }
    }

    [HarmonyPatch(typeof(Mine), "Start")]
    internal static class Mine_Start_Skin
    {
        private static void Postfix(Mine __instance)
        {
            Skins.ApplyDefault(__instance.gameObject);
        }
    }

    [HarmonyPatch(typeof(University), "Start")]
    internal static class Uni_Start_Skin
    {
        private static void Postfix(University __instance)
        {
            Skins.ApplyDefault(__instance.gameObject);
        }
    }

    [HarmonyPatch(typeof(HauntedHouse), "Start")]
    internal static class House_Start_Skin
    {
        private static void Postfix(HauntedHouse __instance)
        {
            Skins.ApplyDefault(__instance.gameObject);
        }
    }

    // Boton "Skin:" en el panel, clonado del boton de derribo.
    internal static class SkinButton
    {
        /// <summary>
        /// Creates the button once per canvas, found by name, and refreshes its label on each call.
        /// Nothing is added for a target without an OPSkin or when the canvas has no demolish
        /// button.
        /// </summary>
        public static void Add(Component ui, GameObject target)
        {
            if (!Plugin.Enabled) return;
            try
            {
                var sk = target != null ? target.GetComponent<OPSkin>() : null;
                if (sk == null) return;
                var canvas = ui.GetComponentInChildren<Canvas>(true);
                if (canvas == null) return;
                var existing = canvas.transform.Find("OPSkinButton");
                if (existing == null)
                {
                    var kill = canvas.GetComponentsInChildren<Button>(true)
                        .FirstOrDefault(k => k.name.IndexOf("Demolish", StringComparison.OrdinalIgnoreCase) >= 0);
                    if (kill == null) return;
                    var btn = UnityEngine.Object.Instantiate(kill.gameObject, kill.transform.parent);
                    btn.name = "OPSkinButton";
                    btn.SetActive(true);
                    var rt = (RectTransform)btn.transform;
                    var kt = (RectTransform)kill.transform;
                    // A demolish button placed off center is mirrored across x, so -80 becomes 80;
                    // a centered one gets the new button 1.25 button heights above it.
                    if (Mathf.Abs(kt.anchoredPosition.x) > 0.5f)
                        rt.anchoredPosition = new Vector2(-kt.anchoredPosition.x, kt.anchoredPosition.y);
                    else
                        rt.anchoredPosition = kt.anchoredPosition + new Vector2(0f, kt.rect.height * 1.25f);
                    var b = btn.GetComponent<Button>();
                    // A fresh click event removes the listeners cloned from the demolish button,
                    // so clicking only changes the skin.
                    b.onClick = new Button.ButtonClickedEvent();
                    b.onClick.AddListener(() =>
                    {
                        SFXManager.instance.ButtonClick();
                        sk.Next();
                        var t = btn.GetComponentInChildren<Text>(true);
                        if (t) t.text = "Skin: " + sk.Label;
                    });
                    existing = btn.transform;
                }
                var lbl = existing.GetComponentInChildren<Text>(true);
                if (lbl) lbl.text = "Skin: " + sk.Label;
            }
            catch (Exception e) { Plugin.Log.LogError("Boton skin: " + e); }
        }
    }

    [HarmonyPatch(typeof(TowerUI), "SetStats")]
    internal static class TowerUI_SkinButton
    {
        /// <summary>
        /// Adds the button when the tower panel fills in its stats for a tower.
        /// </summary>
        private static void Postfix(TowerUI __instance, Tower _myTower)
        {
            if (_myTower != null) SkinButton.Add(__instance, _myTower.gameObject);
        }
    }

    [HarmonyPatch(typeof(SimpleUI), "SetDemolishable")]
    internal static class SimpleUI_SkinButton
    {
        /// <summary>
        /// Adds the button when the simple panel is set up for an object; Add itself ignores
        /// objects without an OPSkin.
        /// </summary>
        private static void Postfix(SimpleUI __instance, GameObject obj)
        {
            SkinButton.Add(__instance, obj);
        }
    }

    [HarmonyPatch(typeof(UniversityUI), "SetStats")]
    internal static class UniUI_SkinButton
    {
        /// <summary>
        /// Adds the button when the university panel fills in its stats.
        /// </summary>
        private static void Postfix(UniversityUI __instance, University myUni)
        {
            if (myUni != null) SkinButton.Add(__instance, myUni.gameObject);
        }
    }
}
