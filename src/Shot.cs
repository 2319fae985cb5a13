/*
 * Runs an unattended screenshot-and-logging pass over the game, writing every file under the
 * folder named by the OPT_SHOT environment variable. Update waits for a scene PlayMenu and then
 * calls Menu, which photographs the menu, can untick the mod toggle, and starts a game. The
 * sceneLoaded handler set in Start launches Run whenever GameScene loads. With the mod off, Run
 * logs mod-named objects and quits; otherwise it unlocks towers, photographs towers and skins,
 * builds on grass holes, tests the tower UI and test shots, plays three waves, and quits. Photo
 * and StonePhoto share one lazily built camera and render texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace RogueTowerOP
{
    // Fotos de lo nuevo en partida y pruebas A/B.
    public class Shot : MonoBehaviour
    {
        /// <summary>
        /// Read from the environment on every access, so every write in this class goes to whatever
        /// OPT_SHOT holds at that moment.
        /// </summary>
        public static string Dir => Environment.GetEnvironmentVariable("OPT_SHOT");
        /// <summary>
        /// Set once Menu is started, so Update launches it only once.
        /// </summary>
        private bool started;
        /// <summary>
        /// Created on the first Photo call and then kept for all later photos.
        /// </summary>
        private Camera cam; private RenderTexture rt;
        /// <summary>
        /// Static counter that caps StonePhoto at two pictures for the whole process; it is never
        /// reset.
        /// </summary>
        private static int stonePhotos;

        /// <summary>
        /// Only read in this class, to print per-key counts at the end of each wave and of the run.
        /// </summary>
        public static readonly Dictionary<string, int> FireCount = new Dictionary<string, int>();
        /// <summary>
        /// Harmony field accessor for BuildButtonUI's private "tower" field; Run drops any button
        /// whose value is null.
        /// </summary>
        private static readonly AccessTools.FieldRef<BuildButtonUI, GameObject> bbTower = AccessTools.FieldRefAccess<BuildButtonUI, GameObject>("tower");
        /// <summary>
        /// Reads BuildingManager's private buildableMask, which Run uses as the layer mask when it
        /// raycasts for grass holes.
        /// </summary>
        private static readonly AccessTools.FieldRef<BuildingManager, LayerMask> bmMask = AccessTools.FieldRefAccess<BuildingManager, LayerMask>("buildableMask");

        void Start()
        {
            // Mutes all game audio for the whole session.
            AudioListener.volume = 0f;
            // The handler is never removed, so each load of GameScene starts a new Run coroutine.
            SceneManager.sceneLoaded += (s, m) => { if (s.name == "GameScene") StartCoroutine(Run()); };
        }
        void Update()
        {
            // realtimeSinceStartup ignores timeScale, so this is at least 6 real seconds after
            // launch before the menu is searched for.
            if (started || Time.realtimeSinceStartup < 6f) return;
            // FindObjectsOfTypeAll also returns inactive objects and assets; a valid scene keeps
            // only instances that live in a loaded scene.
            var pm = Resources.FindObjectsOfTypeAll<PlayMenu>().FirstOrDefault(p => p.gameObject.scene.IsValid());
            if (pm != null) { started = true; StartCoroutine(Menu(pm)); }
        }
        IEnumerator Menu(PlayMenu pm)
        {
            Directory.CreateDirectory(Dir);
            // Walks from the menu up through every parent and activates each, so the menu is
            // visible for the screenshot.
            for (Transform t = pm.transform; t != null; t = t.parent) t.gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            // The true argument includes inactive toggles in the search.
            var tog = pm.GetComponentsInChildren<Toggle>(true).FirstOrDefault(x => x.name == "OP_ModToggle");
            Plugin.Log.LogInfo($"SHOT casilla del mod: {(tog != null ? "si, " + (tog.isOn ? "activada" : "desactivada") : "NO HAY")}");
            // The toggle is turned off only when it exists and OPT_OFF is exactly "1", which gives
            // the off half of the A/B run.
            if (tog != null && Environment.GetEnvironmentVariable("OPT_OFF") == "1") tog.isOn = false;
            // CaptureScreenshot writes the file later in the frame, so the half-second wait lets
            // it finish before the game starts.
            ScreenCapture.CaptureScreenshot(Path.Combine(Dir, "menu.png"));
            yield return new WaitForSeconds(0.5f);
            pm.StartGame(1);
        }

        // dos fotos como mucho de un enemigo petrificado
        public static void StonePhoto(GameObject enemy)
        {
            // Does nothing after two photos or for a null enemy; the counter increases only once a
            // Shot instance is found.
            if (stonePhotos >= 2 || enemy == null) return;
            var shot = FindObjectOfType<Shot>();
            if (shot == null) return;
            stonePhotos++;
            // Produces hancock_piedra1.png and hancock_piedra2.png.
            shot.Photo("hancock_piedra" + stonePhotos + ".png", enemy.transform.position, 4f, 300f, 35f, 640, 480);
        }

        /// <summary>
        /// Renders one frame from the hidden camera at dist units from target, looking along the
        /// pitch/yaw direction, reads it back, and writes a PNG synchronously, so the file exists
        /// as soon as the call returns.
        /// </summary>
        private void Photo(string file, Vector3 target, float dist, float yaw, float pitch = 35f, int w = 640, int h = 480)
        {
            if (cam == null)
            {
                var camGo = new GameObject("shotcam");
                cam = camGo.AddComponent<Camera>();
                // Disabled so it draws nothing on its own; only the explicit Render call below
                // fills the texture.
                cam.enabled = false;
                cam.fieldOfView = 30f;
                cam.clearFlags = CameraClearFlags.SolidColor;
                cam.backgroundColor = new Color(0.47f, 0.53f, 0.66f);
            }
            // The render texture is reused only while the size matches; otherwise the old one is
            // destroyed and a new one made.
            if (rt == null || rt.width != w || rt.height != h)
            {
                if (rt != null) Destroy(rt);
                rt = new RenderTexture(w, h, 24) { antiAliasing = 4 };
            }
            cam.targetTexture = rt;
            // Forward is tilted down by pitch, then turned by yaw about the vertical axis; with
            // pitch 35 and yaw 300 the view looks downward at 35 degrees.
            var dir = Quaternion.Euler(pitch, yaw, 0f) * Vector3.forward;
            // Stepping back from target against dir means the camera, looking along dir, sees
            // target exactly dist units ahead.
            cam.transform.position = target - dir * dist;
            cam.transform.rotation = Quaternion.LookRotation(dir);
            cam.Render();
            // ReadPixels copies from whichever RenderTexture is active, so rt must be made active
            // first; it is cleared afterwards.
            RenderTexture.active = rt;
            // A fresh RGB24 texture is made for each photo, so the PNG has no alpha; it is
            // destroyed once encoded.
            var tex = new Texture2D(w, h, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0f, 0f, w, h), 0, 0);
            tex.Apply();
            RenderTexture.active = null;
            // Any existing file with the same name is overwritten.
            File.WriteAllBytes(Path.Combine(Dir, file), tex.EncodeToPNG());
            Destroy(tex);
        }

        IEnumerator Run()
        {
            Directory.CreateDirectory(Dir);
            // Gives the freshly loaded scene 1.5 seconds before anything is searched or built.
            yield return new WaitForSeconds(1.5f);
            var log = Plugin.Log;

            // PRUEBA A/B: mod desactivado
            if (!Plugin.Enabled)
            {
                // Counts scene objects whose names begin with OP_ or equal OPFigure, so the off
                // run's log shows whether any such objects exist.
                int objetosMod = Resources.FindObjectsOfTypeAll<GameObject>().Count(x => x.scene.IsValid() && (x.name.StartsWith("OP_") || x.name == "OPFigure"));
                log.LogInfo($"SHOT mod desactivado: objetos del mod en la escena = {objetosMod}");
                ScreenCapture.CaptureScreenshot(Path.Combine(Dir, "off.png"));
                yield return new WaitForSeconds(1f);
                // Quitting here means everything after this block runs only with the mod enabled.
                Application.Quit();
                yield break;
            }

            // botones de construir con torre y cartas de desbloqueo
            var buttons = Resources.FindObjectsOfTypeAll<BuildButtonUI>()
                .Where(b => b.gameObject.scene.IsValid() && bbTower(b) != null).ToList();
            // Returns the tower prefab of the first collected button whose tower has exactly the
            // given name, or null if there is none.
            GameObject Named(string n) => buttons.Select(b => bbTower(b)).FirstOrDefault(t => t.name == n);
            // availableCards is private and is read through Traverse.
            var avail = Traverse.Create(CardManager.instance).Field("availableCards").GetValue<List<UpgradeCard>>();
            log.LogInfo("SHOT cartas en mazo: " + string.Join(", ", NewTowers.Cards.Where(kv => avail.Contains(kv.Value)).Select(kv => kv.Key)));
            var allCards = Resources.FindObjectsOfTypeAll<UpgradeCard>().Where(c => c.gameObject.scene.IsValid()).ToList();
            // For each mod card, logs the title of the first scene card that unlocks it; otherwise
            // "mazo" if it is in the available deck, otherwise "NADA".
            log.LogInfo("SHOT cartas colgadas: " + string.Join(", ", NewTowers.Cards.Select(kv => kv.Key + "<-" +
                (allCards.FirstOrDefault(c => c.unlocks.Contains(kv.Value))?.title ?? (avail.Contains(kv.Value) ? "mazo" : "NADA")))));
            // desbloquear las torres del juego del menú de construir y las del mod
            foreach (var b in buttons.Where(b => b.transform.parent != null && b.transform.parent.parent != null && b.transform.parent.parent.name == "Build Menu"))
            {
                var slot = b.transform.parent.gameObject;
                // Inactive slots are unlocked unless named with OP_; those are left to the card
                // Upgrade calls below. The second argument is whether the prefab has a Tower
                // component.
                if (!slot.activeSelf && !slot.name.StartsWith("OP_"))
                    TowerUnlockManager.instance.UnlockTower(slot, bbTower(b).GetComponent<Tower>() != null);
            }
            foreach (var kv in NewTowers.Cards) kv.Value.Upgrade();
            yield return new WaitForSeconds(0.5f);

            ScreenCapture.CaptureScreenshot(Path.Combine(Dir, "bar.png"));
            yield return new WaitForSeconds(0.5f);
            // Merges the earlier list with a fresh search, removes duplicates, and logs each
            // active button as its parent's name plus the first child text ending in "g".
            log.LogInfo("SHOT botones: " + string.Join(", ", buttons.Concat(Resources.FindObjectsOfTypeAll<BuildButtonUI>()).Distinct()
                .Where(b => b.gameObject.scene.IsValid() && b.gameObject.activeInHierarchy)
                .Select(b => b.transform.parent.name + "=" + b.GetComponentsInChildren<Text>(true).Select(t => t.text).Where(s => s.EndsWith("g")).FirstOrDefault())));

            // 1) foto de cada torre y su skin, sin combate
            var towers = new List<(string Id, GameObject Go, SkinDef Skin)>();
            // Mod towers are looked up by the prefab name "OP_" plus their Id and must have a
            // Tower; a missing prefab is logged and skipped in the loop below.
            foreach (var d in NewTowers.All)
            {
                var p = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(g => g.name == "OP_" + d.Id && g.GetComponent<Tower>() != null);
                towers.Add((d.Id, p, null));
            }
            // Each skin is photographed on its base tower's prefab, found through Named; its
            // SkinDef is applied after cloning.
            foreach (var s in Skins.All) towers.Add((s.Id, Named(s.Base), s));
            var spawned = new List<GameObject>();
            for (int i = 0; i < towers.Count; i++)
            {
                var (id, prefab, skin) = towers[i];
                if (prefab == null) { log.LogWarning($"SHOT sin prefab {id}"); continue; }
                // Clones sit in a row at height 300, 2.2 units apart; the lineup photo below
                // depends on that spacing.
                var g = Instantiate(prefab, new Vector3(i * 2.2f, 300f, 0), Quaternion.identity);
                g.SetActive(true);
                // Every behaviour except OPSkin is switched off, so the clone never fires or runs
                // game logic but can still take a skin.
                foreach (var m in g.GetComponentsInChildren<MonoBehaviour>())
                    if (!(m is OPSkin)) m.enabled = false; // sin disparos ni lógica
                if (skin != null)
                {
                    var os = g.GetComponent<OPSkin>() ?? g.AddComponent<OPSkin>();
                    os.Apply(skin);
                }
                spawned.Add(g);
                // toda la torre, y la figura sola si la hay
                var all = new Bounds(g.transform.position + Vector3.up * 0.5f, Vector3.one * 0.2f);
                foreach (var r in g.GetComponentsInChildren<MeshRenderer>())
                    if (r.enabled && r.gameObject.activeInHierarchy) all.Encapsulate(r.bounds);
                // The figure shot frames the whole tower unless a renderer named OPFigure exists,
                // in which case only that renderer's bounds are used.
                var fig = all;
                var figRenderer = g.GetComponentsInChildren<MeshRenderer>().FirstOrDefault(r => r.name == "OPFigure");
                if (figRenderer != null) fig = figRenderer.bounds;
                // Distance grows with the size of the bounds: extents of magnitude 1 put the
                // camera 4.2 units away. Both shots are 360 by 360 pixels.
                Photo(id + ".png", fig.center, fig.extents.magnitude * 4.2f, 200f, 12f, 360, 360);
                Photo(id + "_b.png", all.center, all.extents.magnitude * 4.4f, 135f, 30f, 360, 360);
            }
            // todas en una ojeada
            Photo("lineup.png", new Vector3((towers.Count - 1) * 1.1f, 300.5f, 0), 30, 180, 14f, 2400, 520);
            // The clones are removed before anything is built on the map.
            foreach (var g in spawned) Destroy(g);

            // 2) huecos de hierba del mapa
            LayerMask tileMask = bmMask(BuildingManager.instance);
            int grass = LayerMask.NameToLayer("Grass");
            var holes = new List<Vector3>();
            // Casts straight down from y=20 at each integer point from -5 to 5 on x and z (121
            // rays), ignoring triggers, and keeps only hits on the Grass layer.
            for (int i = -5; i <= 5; i++)
                for (int k = -5; k <= 5; k++)
                    if (Physics.Raycast(new Vector3(i, 20, k), Vector3.down, out RaycastHit h, 40f, tileMask, QueryTriggerInteraction.Ignore) && h.collider.gameObject.layer == grass)
                        holes.Add(new Vector3(Mathf.Round(h.point.x), Mathf.Round(3f * h.point.y) / 3f, Mathf.Round(h.point.z)));
            // Sorts by Manhattan distance from the origin, so the centre is built on first;
            // OrderBy is stable, so ties keep grid order.
            holes = holes.OrderBy(p => Mathf.Abs(p.x) + Mathf.Abs(p.z)).ToList();
            log.LogInfo($"SHOT huecos: {holes.Count}");

            // 3) construir con el mod (una de cada)
            var towerStuff = NewTowers.All.Select(d => Resources.FindObjectsOfTypeAll<GameObject>()
                .FirstOrDefault(g => g.name == "OP_" + d.Id && g.GetComponent<Tower>() != null))
                .Concat(new[] { Named("FlameThrower"), Named("Morter"), Named("Cannon"), Named("VampireLair"), Named("Encampment"), Named("FrostTower") })
                .Where(p => p != null).ToList();
            // skins fijas por prueba: al construir se pone la de defecto
            foreach (var id in new[] { "garp", "franky", "moria", "coby" })
            {
                // First throws if any of these four ids is missing from Skins.All.
                var s = Skins.All.First(x => x.Id == id);
                Skins.SetDefault(s.Base, s);
            }
            var built = new List<Tower>();
            int next = 0;
            foreach (var pre in towerStuff)
            {
                // Building stops when the holes run out, so later prefabs in the list are not
                // placed.
                if (next >= holes.Count) break;
                var go = Instantiate(pre, holes[next++], Quaternion.identity);
                var c = go.GetComponent<IBuildable>();
                // SetStats is called only when the clone has an IBuildable component.
                c?.SetStats();
                built.Add(go.GetComponent<Tower>());
            }
            yield return new WaitForSeconds(0.5f);
            // Logs each built tower's name, skin label, damage, range, rpm and BoxCollider size,
            // or "-" where missing.
            log.LogInfo("SHOT construidas: " + string.Join(", ", built.Select(t => $"{t.name} skin={t.GetComponent<OPSkin>()?.Label ?? "-"} dmg={t.damage} rango={t.range} rpm={t.rpm} col={(t.GetComponent<BoxCollider>() != null ? t.GetComponent<BoxCollider>().size.ToString("0.00") : "-")}")));
            // Overview of the map centre from 16 units away at 1280 by 720.
            Photo("base.png", Vector3.zero, 16f, 225, 40f, 1280, 720);

            // 4) ficha de torre
            var arrowTower = built.FirstOrDefault(t => t.towerType == TowerType.Arrow && t.GetComponent<OPTower>() == null);
            if (arrowTower != null)
            {
                arrowTower.SpawnUI();
                yield return new WaitForSeconds(0.8f);
                ScreenCapture.CaptureScreenshot(Path.Combine(Dir, "towerui.png"));
                yield return new WaitForSeconds(0.3f);
                var ui0 = FindObjectsOfType<TowerUI>().FirstOrDefault();
                var skinBtn = ui0 != null ? ui0.transform.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.name == "OPSkinButton") : null;
                log.LogInfo("SHOT boton skin: " + (skinBtn != null ? skinBtn.GetComponentInChildren<Text>(true)?.text : "NO HAY"));
                if (skinBtn != null)
                {
                    // Clicks once and logs, then clicks twice more, so the label is logged after
                    // one click and after three.
                    skinBtn.onClick.Invoke();
                    log.LogInfo("SHOT tras clic: " + skinBtn.GetComponentInChildren<Text>(true)?.text + " / " + arrowTower.GetComponent<OPSkin>().Label);
                    skinBtn.onClick.Invoke(); skinBtn.onClick.Invoke();
                    log.LogInfo($"SHOT tras 3 clics: {arrowTower.GetComponent<OPSkin>().Label}");
                }
                yield return new WaitForSeconds(0.3f);
                if (ui0 != null) ui0.CloseUI();
            }

            // venta de la torre del mod
            var hancock = built.FirstOrDefault(t => t.name.StartsWith("OP_hancock"));
            if (hancock != null)
            {
                hancock.SpawnUI();
                yield return new WaitForSeconds(0.5f);
                var ui1 = FindObjectsOfType<TowerUI>().FirstOrDefault();
                // demolishText is private on TowerUI and is read through Traverse.
                var dem = ui1 != null ? Traverse.Create(ui1).Field("demolishText").GetValue<Text>() : null;
                log.LogInfo($"SHOT venta hancock: {dem?.text} | extra={hancock.GetComponent<OPTower>().Extra}");
                ScreenCapture.CaptureScreenshot(Path.Combine(Dir, "towerui_hancock.png"));
                yield return new WaitForSeconds(0.3f);
                if (ui1 != null) ui1.CloseUI();
            }

            // 5) un disparo de prueba de cada torre del mod contra un cebo delante
            ResourceManager.instance.AddMana(150);
            foreach (var t in built)
            {
                var op = t.GetComponent<OPTower>();
                if (op == null) continue;
                var cebo = GameObject.CreatePrimitive(PrimitiveType.Cube);
                cebo.transform.localScale = Vector3.one * 0.3f;
                // The bait's collider is removed, so it blocks no physics; its renderer is hidden
                // only for akainu.
                Destroy(cebo.GetComponent<Collider>());
                cebo.GetComponent<Renderer>().enabled = op.DefId != "akainu";
                // The bait sits at (1.8, 0.2, -1.2) from the tower, and the shot photo aims at
                // about half that horizontal offset.
                var objCebo = t.transform.position + new Vector3(1.8f, 0.2f, -1.2f);
                cebo.transform.position = objCebo;
                var turret = Traverse.Create(t).Field("turret").GetValue<GameObject>();
                // aim.y is zeroed, so the private turret turns only around the vertical axis
                // toward the bait.
                if (turret != null) { var aim = objCebo - turret.transform.position; aim.y = 0; turret.transform.rotation = Quaternion.LookRotation(aim); }
                op.TestFire(cebo);
                // Three frames pass before the photo, with an extra scaled wait for some tower
                // ids.
                yield return null;
                yield return null;
                yield return null;
                if (op.DefId == "luffy") yield return new WaitForSeconds(0.05f);
                if (op.DefId == "hancock" || op.DefId == "kizaru" || op.DefId == "shanks") yield return new WaitForSeconds(0.08f);
                if (op.DefId == "akainu") yield return new WaitForSeconds(0.25f);
                Photo("attack_" + op.DefId + ".png", t.transform.position + new Vector3(0.9f, 0.6f, -0.6f), 7f, 300f, 30f, 640, 480);
                if (op.DefId == "akainu")
                {
                    yield return new WaitForSeconds(1.2f);
                    Photo("attack_akainu_lava.png", t.transform.position + new Vector3(0.9f, 0.6f, -0.6f), 7f, 300f, 30f, 640, 480);
                }
                yield return new WaitForSeconds(0.4f);
                Destroy(cebo);
            }

            // disparo de refuerzo de luffy con los tiros al máximo
            var luffy = built.FirstOrDefault(t => t.name.StartsWith("OP_luffy"));
            if (luffy != null)
            {
                var lop = luffy.GetComponent<OPTower>();
                // Sets shots to 7 and fires at an empty GameObject at the same offset the bait
                // used.
                lop.SetShots(7);
                var dummy = new GameObject("dummy");
                dummy.transform.position = luffy.transform.position + new Vector3(1.8f, 0.2f, -1.2f);
                lop.TestFire(dummy);
                yield return null;
                yield return null;
                yield return null;
                yield return new WaitForSeconds(0.05f);
                Photo("attack_gear5.png", luffy.transform.position + new Vector3(0.9f, 0.6f, -0.6f), 7f, 300f, 30f, 640, 480);
                yield return new WaitForSeconds(0.4f);
                Destroy(dummy);
            }
            log.LogInfo("SHOT hancock prueba: petrificados=" + OPTower.StoneCount);

            // 6) tres oleadas de combate; kizaru entra en la tercera
            var kizaru = built.FirstOrDefault(t => t.name.StartsWith("OP_kizaru"));
            // Kizaru stays inactive for waves 1 and 2 and is switched on at the start of wave 3.
            if (kizaru != null) kizaru.gameObject.SetActive(false);
            var sm = SpawnManager.instance;
            int wavePhotos = 0;
            bool pushed = false;
            for (int wave = 1; wave <= 3; wave++)
            {
                if (wave == 3 && kizaru != null) kizaru.gameObject.SetActive(true);
                // Uses the first non-null spawn UI that has a TileSpawnLocation; if none is found,
                // no tile is spawned.
                var spawn = sm.tileSpawnUis.Where(g => g != null).Select(g => g.GetComponent<TileSpawnLocation>()).FirstOrDefault(l => l != null);
                if (spawn != null) spawn.SpawnTile();
                if (PauseMenu.instance.paused) PauseMenu.instance.UnPause();
                // At timeScale 2, WaitForSeconds counts scaled time, so every wait below lasts
                // about half as long in real time.
                Time.timeScale = 2f;
                yield return new WaitForSeconds(1f);
                // Polls up to 40 times at 0.25 s, about 10 s of game time, for combat to begin.
                for (int j = 0; j < 40 && !sm.combat; j++) yield return new WaitForSeconds(0.25f);

                bool stonePhoto = false;
                // Each wave is watched for at most 120 ticks of 0.25 s, 30 s of game time, or
                // until combat ends.
                for (int j = 0; j < 120 && sm.combat; j++)
                {
                    yield return new WaitForSeconds(0.25f);
                    // hancock contra enemigos de verdad mientras no haya ninguno de piedra
                    var hk = built.FirstOrDefault(t => t.name.StartsWith("OP_hancock"));
                    // The close-range test repeats on every tick while no enemy is stoned.
                    if (OPTower.StoneCount == 0 && hk != null)
                    {
                        // Up to three enemies are placed 1.3 units in front of hancock at z
                        // offsets -0.9, -0.4 and 0.1.
                        var near = FindObjectsOfType<Enemy>().Take(3).ToList();
                        if (near.Count > 0)
                        {
                            ResourceManager.instance.AddMana(200);
                            for (int n = 0; n < near.Count; n++)
                                near[n].transform.position = hk.transform.position + new Vector3(1.3f, 0f, -0.9f + n * 0.5f);
                            // SyncTransforms lets physics see the moved enemies before the shot in
                            // the same frame.
                            Physics.SyncTransforms();
                            var turret = Traverse.Create(hk).Field("turret").GetValue<GameObject>();
                            // Turns the turret toward (1.3, 0, -0.4), the middle enemy's offset.
                            if (turret != null) turret.transform.rotation = Quaternion.LookRotation(new Vector3(1.3f, 0f, -0.4f));
                            var hop = hk.GetComponent<OPTower>();
                            hop.ResetSpecial();
                            hop.TestFire(near[0].gameObject);
                            yield return new WaitForSeconds(0.2f);
                            Photo("hancock_mellow.png", hk.transform.position + new Vector3(0.9f, 0.3f, -0.3f), 6f, 300f, 35f, 640, 480);
                            yield return new WaitForSeconds(0.3f);
                            log.LogInfo("SHOT mellow: petrificados=" + OPTower.StoneCount);
                            // The second shot is fired only if the first enemy still exists after
                            // the waits.
                            if (near[0] != null) hop.TestFire(near[0].gameObject);
                            yield return new WaitForSeconds(0.5f);
                            log.LogInfo("SHOT flechas sobre piedra lanzadas");
                        }
                    }
                    var stoned = OPTower.AnyStoned();
                    // At most one stone photo per wave, since stonePhoto is reset when each wave
                    // starts.
                    if (!stonePhoto && stoned != null)
                    {
                        stonePhoto = true;
                        Photo("hancock_piedra_w" + wave + ".png", stoned.transform.position, 5f, 300f, 35f, 640, 480);
                    }
                    // una vez: el enemigo más adelantado, teletransportado y empujado hacia atrás
                    if (!pushed && FindObjectsOfType<Enemy>().Any(e => e.GetComponent<Pathfinder>()?.currentWaypoint != null))
                    {
                        var lead = FindObjectsOfType<Enemy>().Where(e => e.GetComponent<Pathfinder>()?.currentWaypoint != null)
                            .OrderBy(e => e.GetComponent<Pathfinder>().distanceFromEnd).FirstOrDefault();
                        if (lead != null)
                        {
                            pushed = true;
                            var pf = lead.GetComponent<Pathfinder>();
                            float before = pf.distanceFromEnd;
                            pf.Teleport(7f);
                            log.LogInfo("SHOT teleport adelante (juego): " + before.ToString("0.00") + " -> " + pf.distanceFromEnd.ToString("0.00"));
                            var pos = lead.transform.position;
                            float dist = pf.distanceFromEnd;
                            OPTower.PushBack(lead.gameObject, 3.5f);
                            log.LogInfo("SHOT pushback " + lead.name + ": distancia " + dist.ToString("0.00") + " -> " + pf.distanceFromEnd.ToString("0.00")
                                + ", movido " + Vector3.Distance(pos, lead.transform.position).ToString("0.00") + " jefe=" + OPTower.IsBoss(lead.gameObject));
                            yield return new WaitForSeconds(0.5f);
                            // Checked again because the enemy may have been destroyed during the
                            // wait.
                            if (lead != null)
                                log.LogInfo("SHOT pushback despues: distancia " + pf.distanceFromEnd.ToString("0.00") + " sigue andando hacia " + pf.currentWaypoint.name);
                        }
                    }
                    // On ticks 0, 8, 16 and so on (every 2 s of game time), adds 100 mana and
                    // resets every mod tower's special.
                    if (j % 8 == 0)
                    {
                        ResourceManager.instance.AddMana(100);
                        foreach (var t in built) t.GetComponent<OPTower>()?.ResetSpecial();
                    }
                    // On ticks 5, 11, 17 and so on (every 1.5 s of game time) a wide map photo is
                    // taken, up to 24 for all waves, named wave_00 to wave_23.
                    if (j % 6 == 5 && wavePhotos < 24)
                        Photo("wave_" + (wavePhotos++).ToString("00") + ".png", Vector3.zero, 13f, 225f, 42f, 1280, 720);
                }

                // cartas de fin de oleada: se coge la primera
                var cm = CardManager.instance;
                // Waits while cards are being drawn, up to 20 half-second steps, and picks card 0
                // on the third step.
                for (int j = 0; j < 20 && cm != null && cm.drawingCards; j++)
                {
                    yield return new WaitForSeconds(0.5f);
                    if (j == 2) cm.ActivateCard(0);
                }
                log.LogInfo("SHOT fin oleada " + wave + " (petrificados " + OPTower.StoneCount + "): " + string.Join(", ", FireCount.Select(kv => kv.Key + "=" + kv.Value)));
            }
            // Logs the fire counts, level, health and combat state, then quits half a second
            // later.
            log.LogInfo("SHOT disparos: " + string.Join(", ", FireCount.Select(kv => kv.Key + "=" + kv.Value))
                + " | nivel=" + sm.level + " vida=" + GameManager.instance.health + " combate=" + sm.combat);
            yield return new WaitForSeconds(0.5f);
            Application.Quit();
        }
    }
}
