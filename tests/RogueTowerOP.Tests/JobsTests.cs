using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using HarmonyLib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace RogueTowerOP.Tests
{
    public class JobsTests
    {
        /// <summary>
        /// Counts only objects in a loaded scene: FindObjectsOfTypeAll also returns prefabs and
        /// assets, whose scene is not valid, so the mod's own prefabs would otherwise always match.
        /// </summary>
        static bool ModInScene()
        {
            return Resources.FindObjectsOfTypeAll<GameObject>().Any(g => g.scene.IsValid() && (g.name.StartsWith("OP_") || g.name.StartsWith("OPFigure")));
        }

        [Fact]
        public void SwitchInThePlayMenuTurnsTheNextMatchOffAndOn()
        {
            World.Boot();
            SceneManager.LoadScene("MainMenu");
            StandIn.Step();                          // the menu is built; Start comes next frame
            PlayMenu pm = UnityEngine.Object.FindObjectOfType<PlayMenu>();
            RectTransform panel = (RectTransform)pm.GetComponentInChildren<Toggle>().transform.parent;
            RectTransform back = (RectTransform)panel.parent.Find("BackButton");
            // The layout is taken before the mod's Start runs on the next Step. The switch must
            // then sit 40 below the lowest toggle (a lowest toggle at -80 gives -120), the panel
            // must grow by 40 and the back button must drop by 40.
            float height = panel.sizeDelta.y, backY = back.anchoredPosition.y;
            float lowest = panel.GetComponentsInChildren<Toggle>().Min(t => ((RectTransform)t.transform).anchoredPosition.y);
            StandIn.Step();
            Toggle sw = panel.Find("OP_ModToggle").GetComponent<Toggle>();
            Assert.Equal(lowest - 40f, ((RectTransform)sw.transform).anchoredPosition.y);
            Assert.Equal(height + 40f, panel.sizeDelta.y);
            Assert.Equal(backY - 40f, back.anchoredPosition.y);
            Assert.True(sw.isOn);

            sw.isOn = false;
            // GetInt's default is 1, so this only passes if turning the switch off actually wrote
            // 0 under the plugin's key.
            Assert.Equal(0, PlayerPrefs.GetInt(Plugin.PrefKey, 1));
            // A match started with the switch off must have no mod object in its scene, even after
            // a tower that normally gets a figure is built.
            pm.StartGame(1);
            World.Load("GameScene");
            World.Build("FlameThrower");
            Assert.False(ModInScene());

            World.Load("MainMenu");
            // The old toggle was destroyed with the scene, so it is looked up again; Single also
            // fails if the menu added a second switch.
            sw = UnityEngine.Object.FindObjectOfType<PlayMenu>().GetComponentsInChildren<Toggle>().Single(t => t.name == "OP_ModToggle");
            Assert.False(sw.isOn);
            sw.isOn = true;
            World.Load("GameScene");
            // Turning the switch back on must bring the figure back in the next match, and every
            // new tower must have a card.
            Assert.NotNull(World.Build("FlameThrower").transform.Find("Turret/OPFigure"));
            Assert.Equal(NewTowers.All.Count, NewTowers.Cards.Count);
        }

        [Fact]
        public void BuildingsWearTheirConfiguredSkin()
        {
            World.Match();
            GameObject f = World.Build("FlameThrower");
            SkinDef ace = f.GetComponent<OPSkin>().Current;
            Assert.Equal("ace", ace.Id);
            Tower tw = f.GetComponent<Tower>();
            Transform turret = f.transform.Find("Turret");
            Assert.NotNull(turret.Find("OPFigure"));
            // The turret is raised to the pedestal's top; 0.06 is the size of one voxel, as the
            // mesh-size checks in VoxelModelTests show.
            Assert.Equal(Characters.EmberBase().TopY * 0.06f, turret.localPosition.y, 4);
            Assert.False(f.transform.Find("Base").GetComponent<MeshRenderer>().enabled);
            // Traverse reads the private muzzle field; the muzzle is moved to the figure's muzzle
            // point, scaled like the figure, and its flame takes the skin's colour.
            Transform muzzle = Traverse.Create(tw).Field("muzzle").GetValue<Transform>();
            Assert.Equal(VoxelModel.ToLocal(Characters.Ace().Muzzle) * Skins.FigureScale, muzzle.localPosition);
            Assert.Equal(ace.Flame1, muzzle.GetComponentInChildren<ParticleSystem>().main.startColor.colorMin);

            // sin torreta la figura mira a la cámara; los fantasmas de Perona giran
            GameObject house = World.Build("HauntedHouse", -1f);
            Vector3 toCam = Camera.main.transform.position - house.transform.position;
            // The facing is compared only in the ground plane; a dot product above 0.99 allows
            // about 8 degrees of error.
            Assert.True(Vector3.Dot(house.transform.Find("OPFigure").forward, new Vector3(toCam.x, 0, toCam.z).normalized) > 0.99f);
            var ghosts = house.GetComponentsInChildren<Transform>().Where(t => t.name == "OPFigure_orb").ToList();
            Assert.Equal(3, ghosts.Count);
            Vector3 was = ghosts[0].localPosition;
            // Half a second of simulated time must move the orbiting ghosts.
            StandIn.Run(0.5f);
            Assert.NotEqual(was, ghosts[0].localPosition);

            // A null default is saved as "original", and a Mine built afterwards has neither a
            // skin nor a figure.
            Skins.SetDefault("Mine", null);
            Assert.Contains("Mine = original", World.ConfigText());
            GameObject mine = World.Build("Mine", -2f);
            Assert.Null(mine.GetComponent<OPSkin>().Current);
            Assert.Null(mine.transform.Find("OPFigure"));
            // Puts back the first skin, which is the value PluginTests expects to find in the
            // config.
            Skins.SetDefault("Mine", Skins.For("Mine")[0]);
        }

        [Fact]
        public void SkinButtonCyclesTheSkinsAndSavesTheChoice()
        {
            World.Match();
            GameObject f = World.Build("FlameThrower");
            f.GetComponent<Tower>().SpawnUI();
            Button btn = UnityEngine.Object.FindObjectOfType<TowerUI>().GetComponentsInChildren<Button>().Single(b => b.name == "OPSkinButton");
            Text label = btn.GetComponentInChildren<Text>();
            Assert.Equal("Skin: Ace", label.text);
            var seen = new List<string>();
            // Each of the four clicks records the label, whether the figure exists and the value
            // saved in the config. FlameThrower cycles ace, sabo, original and then wraps, so four
            // clicks end on sabo.
            for (int i = 0; i < 4; i++)
            {
                btn.onClick.Invoke();
                // Groups[1] is the word after "FlameThrower = "; it is empty if the line is
                // missing.
                string saved = Regex.Match(World.ConfigText(), @"FlameThrower = (\w+)").Groups[1].Value;
                seen.Add(label.text + "|" + (f.transform.Find("Turret/OPFigure") != null) + "|" + saved);
            }
            Assert.Equal(new[] { "Skin: Sabo|True|sabo", "Skin: Original|False|original", "Skin: Ace|True|ace", "Skin: Sabo|True|sabo" }, seen);
            // A newly built tower takes the last saved choice, not the first skin.
            Assert.Equal("sabo", World.Build("FlameThrower", -1f).GetComponent<OPSkin>().Current.Id);
            Skins.SetDefault("FlameThrower", Skins.For("FlameThrower")[0]);

            // A Mine opens SimpleUI rather than TowerUI, and the skin button must appear there
            // too.
            World.Build("Mine", 2f).GetComponent<Mine>().SpawnUI();
            Assert.Equal("Skin: Nami", UnityEngine.Object.FindObjectOfType<SimpleUI>().GetComponentsInChildren<Button>()
                .Single(b => b.name == "OPSkinButton").GetComponentInChildren<Text>().text);
        }

        // The start itself, as README runs it, with a driver's variable set.
        static string RunHost(string variable, out string dir)
        {
            // Each run gets its own folder; the "N" format gives 32 hex digits with no hyphens.
            dir = Path.Combine(Path.GetTempPath(), "ophost-" + Guid.NewGuid().ToString("N"));
            // Removes the PlayerPrefs.txt in the output folder where Host.dll sits. File.Delete
            // does not throw when the file is absent.
            File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
            // Uses the dotnet executable named by DOTNET_HOST_PATH when it is set, otherwise the
            // one on PATH.
            var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
            psi.ArgumentList.Add("600");
            // The child inherits this process's environment, so the other driver's variable and
            // OPT_OFF are removed to keep values from outside the test from reaching it.
            psi.Environment[variable] = dir;
            psi.Environment.Remove(variable == "OPT_SHOT" ? "OPT_DUMP" : "OPT_SHOT");
            psi.Environment.Remove("OPT_OFF");
            using (Process p = Process.Start(psi))
            {
                // Reads all output before waiting. Waiting first could block forever once the
                // child fills the pipe buffer.
                string log = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                Assert.DoesNotContain("[Error", log);
                Assert.DoesNotContain("Exception", log);
                return log;
            }
        }

        [Fact]
        public void DumpDriverWritesTheHierarchyAndPictures()
        {
            string log = RunHost("OPT_DUMP", out string dir);
            Assert.Contains("DUMP listo", log);
            string h = File.ReadAllText(Path.Combine(dir, "hierarchy.txt"));
            // The dump must contain the build-menu button of a new tower, the tower UI and the
            // mesh, material, particle and tower lines.
            foreach (string part in new[] { "#### BUTTON Build Menu/OP_luffy/Button", "#### TOWERUI", "  mesh ", "  mat ", "  ps startColor=", "  tower type=" })
                Assert.Contains(part, h);
            // Every prefab named in the hierarchy must have two pictures, one ending _0.png and
            // one ending _1.png.
            var prefabs = Regex.Matches(h, @"#### PREFAB (\S+)").Select(m => m.Groups[1].Value).ToList();
            Assert.Contains("OP_shanks", prefabs);
            Assert.Contains("Mine", prefabs);
            foreach (string p in prefabs)
                Assert.True(File.Exists(Path.Combine(dir, p + "_0.png")) && File.Exists(Path.Combine(dir, p + "_1.png")), p);
            Assert.True(File.Exists(Path.Combine(dir, "screen.png")));
        }

        [Fact]
        public void ShotDriverPlaysTheWholeSession()
        {
            string log = RunHost("OPT_SHOT", out string dir);
            foreach (string line in new[] { "SHOT casilla del mod: si, activada", "SHOT cartas en mazo: ", "SHOT boton skin: Skin: Coby",
                "SHOT tras clic: Skin: Original / Original", "SHOT tras 3 clics: Original", "SHOT venta hancock: Demolish: " })
                Assert.Contains(line, log);
            Assert.DoesNotContain("NADA", log);
            // Single fails if the summary line is missing or appears twice.
            string built = log.Split('\n').Single(l => l.Contains("SHOT construidas: "));
            foreach (string skin in new[] { "Garp", "Franky", "Moria", "Coby" }) Assert.Contains("skin=" + skin, built);
            Assert.True(int.Parse(Regex.Match(log, @"SHOT mellow: petrificados=(\d+)").Groups[1].Value) > 0);
            // The pushback line must show the distance growing, for example 3.2 -> 5.1.
            Match push = Regex.Match(log, @"SHOT pushback .*: distancia ([\d.]+) -> ([\d.]+)");
            Assert.True(double.Parse(push.Groups[2].Value) > double.Parse(push.Groups[1].Value));
            // Exactly three wave-end lines are expected.
            Assert.Equal(3, Regex.Matches(log, "SHOT fin oleada").Count);
            string shots = log.Split('\n').Single(l => l.Contains("SHOT disparos: "));
            foreach (TowerDef d in NewTowers.All)
            {
                // The leading space keeps one id from matching inside a longer one, and [1-9]
                // requires a count that does not start with zero, so at least one shot.
                Assert.Matches(" " + d.Id + @"=[1-9]", shots);
                Assert.Matches("OP_" + d.Id + @"=\d+g", log);
                Assert.True(File.Exists(Path.Combine(dir, "attack_" + d.Id + ".png")) && File.Exists(Path.Combine(dir, d.Id + ".png")), d.Id);
            }
            foreach (string png in new[] { "menu.png", "bar.png", "lineup.png", "base.png", "wave_00.png", "perona.png" })
                Assert.True(File.Exists(Path.Combine(dir, png)), png);
        }
    }
}
