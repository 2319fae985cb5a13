/*
 * Checks the ten new towers, first how setup adds their build slots, cards and figures, then how
 * each attack shares out damage. Op places a prefab copy with its Tower disabled, so only TestFire
 * shoots. World.Enemy places targets at chosen spots. Lost reads the damage each target took.
 * StandIn.Run advances time for projectiles and effects that land later. Each block restarts with
 * World.Match, so earlier enemies and mana don't carry over.
 */
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnityEngine;
using Xunit;

namespace RogueTowerOP.Tests
{
    // The ten towers in a match, and their attacks through a built copy and real enemies
    // (an "Enemy" has 200 health, no armour, no shield; a hit takes damage + healthDamage).
    public class NewTowersTests
    {
        /// <summary>
        /// The copy stands at (x, 0, 0), so targets at x = 1 lie straight ahead of a default tower.
        /// One Step lets Start-time setup run before the test fires.
        /// </summary>
        static OPTower Op(string id, float x = 1f)
        {
            GameObject g = Object.Instantiate(World.Prefab("OP_" + id), new Vector3(x, 0f, 0f), Quaternion.identity);
            g.GetComponent<Tower>().enabled = false;   // only the test's own shots
            StandIn.Step();
            return g.GetComponent<OPTower>();
        }

        /// <summary>
        /// Only health is read, which is exact for the plain "Enemy"; armoured targets need health
        /// + armor, as in the Hancock check.
        /// </summary>
        static int Lost(Enemy e) { return 200 - e.health; }

        [Fact]
        public void SetupMakesAllTenWithSlotsCardsAndFigures()
        {
            World.Match();
            // The deck is a private field, so it is read through Traverse.
            var deck = Traverse.Create(CardManager.instance).Field("availableCards").GetValue<List<UpgradeCard>>();
            foreach (TowerDef d in NewTowers.All)
            {
                GameObject slot = GameObject.Find("Build Menu").GetComponentsInChildren<BuildButtonUI>(true)
                    .Select(b => b.transform.parent.gameObject).Single(s => s.name == "OP_" + d.Id);
                // The build slot stays hidden until its card is applied.
                Assert.False(slot.activeSelf);
                UpgradeCard card = NewTowers.Cards[d.Id];
                // The card may sit directly in the deck or be unlocked by another card.
                Assert.True(deck.Contains(card) || deck.Any(c => c.unlocks.Contains(card)), d.Id);
                card.Upgrade();
                Assert.True(slot.activeSelf);
                Assert.NotNull(slot.GetComponentsInChildren<UnityEngine.UI.Image>(true).Single(i => i.name == "Icon").sprite);
                Assert.EndsWith("g", slot.GetComponentsInChildren<UnityEngine.UI.Text>(true).Single(t => t.name == "Price").text);
                GameObject built = World.Build("OP_" + d.Id);
                Tower tw = built.GetComponent<Tower>();
                Assert.Equal(d.Dmg, tw.damage);
                Assert.Equal(d.Range, tw.range);
                Assert.Equal(d.Rpm, tw.rpm);
                // The figure goes under the turret, and the tower has a pedestal, but new towers
                // get no OPSkin.
                Assert.NotNull(Traverse.Create(tw).Field("turret").GetValue<GameObject>().transform.Find("OPFigure"));
                Assert.NotNull(built.transform.Find("OPPed"));
                Assert.Null(built.GetComponent<OPSkin>());
                // Removed at once, so the next loop's Build and Find see no leftover.
                Object.DestroyImmediate(built);
            }
            World.Load("GameScene");
            // Loading the scene again must still give exactly ten slots, not a second set.
            Assert.Equal(10, GameObject.Find("Build Menu").GetComponentsInChildren<BuildButtonUI>(true).Count(b => b.transform.parent.name.StartsWith("OP_")));
        }

        [Fact]
        public void ShotsHitTheirTargetsAlone()
        {
            World.Match();
            Enemy a = World.Enemy(2.5f, 0f), b = World.Enemy(2.5f, 0.6f);
            OPTower luffy = Op("luffy");
            luffy.TestFire(a.gameObject);
            // The shot is a projectile, so 0.3 s passes before the damage is read; the target 0.6
            // away must be untouched.
            StandIn.Run(0.3f);
            Assert.Equal(26, Lost(a));
            Assert.Equal(0, Lost(b));
            luffy.SetShots(7);   // el octavo es Gear 5: de área y el doble
            luffy.TestFire(a.gameObject);
            StandIn.Run(0.3f);
            // The Gear 5 shot adds 48 to the target and also 48 to the neighbour it missed before.
            Assert.Equal(26 + 48, Lost(a));
            Assert.Equal(48, Lost(b));

            World.Match();
            a = World.Enemy(2.5f, 0f); b = World.Enemy(2.5f, 0.6f);
            // Sanji's hit lands without any time passing.
            Op("sanji").TestFire(a.gameObject);
            Assert.Equal(11, Lost(a));
            Assert.Equal(0, Lost(b));
        }

        [Fact]
        public void ZoroThroughTheGamesOwnShotHitsAllInRange()
        {
            World.Match();
            // Built through World.Build, so the game's own Tower aims and fires; 0.2 s is enough
            // for one shot.
            World.Build("OP_zoro");
            Enemy[] near = { World.Enemy(1f, 1.5f), World.Enemy(2.5f, 0f), World.Enemy(1f, -1.5f) };
            Enemy far = World.Enemy(1f, 4f);
            StandIn.Run(0.2f);
            Assert.All(near, e => Assert.Equal(16, Lost(e)));
            Assert.Equal(0, Lost(far));
        }

        [Fact]
        public void ManyTargetRules()
        {
            World.Match();
            // Enemies stand every 1.5 from x = 2 to 9.5. The chain takes 18, 15, 13, 11 and 9 from
            // the first five and never reaches the sixth.
            var chain = Enumerable.Range(0, 6).Select(i => World.Enemy(2f + 1.5f * i, 0f)).ToArray();
            Op("enel").TestFire(chain[0].gameObject);
            Assert.Equal(new[] { 18, 15, 13, 11, 9, 0 }, chain.Select(Lost).ToArray());

            World.Match();
            // The neighbours 1 from the target are hit, the one 2.6 away is not, so the area
            // radius lies between those two distances.
            Enemy t = World.Enemy(3f, 0f), n1 = World.Enemy(3f, 1f), n2 = World.Enemy(3f, -1f), off = World.Enemy(3f, 2.6f);
            Op("kizaru").TestFire(t.gameObject);
            StandIn.Run(0.3f);
            Assert.Equal(new[] { 12, 12, 12, 0 }, new[] { t, n1, n2, off }.Select(Lost).ToArray());

            World.Match();
            // The tower is at x = 1, so first and inLine lie on one line from it and both take 16;
            // aside, off that line, takes nothing.
            Enemy first = World.Enemy(1f, 1.5f), inLine = World.Enemy(1f, 3f), aside = World.Enemy(2.5f, 2f);
            Op("jinbe").TestFire(first.gameObject);
            Assert.Equal(new[] { 16, 16, 0 }, new[] { first, inLine, aside }.Select(Lost).ToArray());
        }

        [Fact]
        public void ManaSpecialsAndTheirFallbacks()
        {
            World.Match();
            OPTower hancock = Op("hancock");
            Enemy front = World.Enemy(1f, 2f), behind = World.Enemy(1f, -2f);
            Enemy boss = World.Enemy(2f, 2.2f, "Golem");
            // With 30 mana the shot is Mellow: the front target is frozen over 2 s and loses 14,
            // while the Golem is not frozen and the enemy behind is unhurt.
            ResourceManager.instance.AddMana(30);
            hancock.TestFire(front.gameObject);      // Mellow
            StandIn.Run(0.3f);
            Assert.True(front.freezeTime > 2f && Lost(front) == 14);
            Assert.Equal(0f, boss.freezeTime);
            Assert.Equal(0, Lost(behind));
            // Seven targets in all: four new ones at x = -0.5 with z from -1.5 to 1.5, plus front,
            // behind and boss.
            var all = Enumerable.Range(0, 4).Select(i => World.Enemy(-0.5f, -1.5f + i)).Concat(new[] { front, behind, boss }).ToList();
            var before = all.Select(e => e.health + e.armor).ToList();   // el jefe tiene armadura
            hancock.TestFire(front.gameObject);      // sin maná: flechas a 5, la piedra x2,5
            StandIn.Run(0.6f);
            Assert.Equal(14 + 32, Lost(front));
            // Exactly five of the seven must lose health or armour.
            Assert.Equal(5, all.Where((e, i) => e.health + e.armor < before[i]).Count());

            World.Match();
            OPTower law = Op("law");
            Enemy walker = World.Enemy(0f, 1f), other = World.Enemy(2.5f, 0.5f);
            Pathfinder p = walker.GetComponent<Pathfinder>();
            // The walker is set on a path with 11 left to the end. The Room pushback raises that
            // to 14.5 and moves it from z = 1 to 4.5, both 3.5 back.
            p.currentWaypoint = Object.FindObjectsOfType<Waypoint>().Single(w => w.name == "Waypoint2");
            p.distanceFromEnd = 11f;
            ResourceManager.instance.AddMana(40);
            law.TestFire(walker.gameObject);         // Room: todos x1,5 y retroceso
            Assert.Equal(25, Lost(walker));
            Assert.Equal(25, Lost(other));
            Assert.Equal(14.5f, p.distanceFromEnd, 3);
            Assert.Equal(4.5f, walker.transform.position.z, 3);
            // With the mana spent, the plain slash hits only its own target for 18.
            law.TestFire(other.gameObject);          // sin maná: tajo
            Assert.Equal(25 + 18, Lost(other));
            Assert.Equal(25, Lost(walker));

            World.Match();
            OPTower shanks = Op("shanks");
            Enemy s1 = World.Enemy(2.5f, 0f), s2 = World.Enemy(1f, -3f);
            ResourceManager.instance.AddMana(4 + 50);
            shanks.TestFire(s1.gameObject);          // haki: todos en rango, aturdidos
            // The haki shot hits both targets, the one 3 away included, and freezes each for about
            // a second.
            Assert.True(Lost(s1) == 16 && Lost(s2) == 16 && s1.freezeTime >= 0.99f && s2.freezeTime >= 0.99f);
            ResourceManager.instance.AddMana(4);
            shanks.TestFire(s1.gameObject);          // media luna
            StandIn.Run(0.3f);
            // The crescent reaches only its target; s2 keeps the 16 from before.
            Assert.Equal(16 + 24, Lost(s1));
            Assert.Equal(16, Lost(s2));
        }

        [Fact]
        public void AkainusLavaPoolKeepsHurting()
        {
            World.Match();
            Enemy e = World.Enemy(2.5f, 0f);
            Op("akainu").TestFire(e.gameObject);
            StandIn.Run(0.6f);
            int atImpact = Lost(e);
            // Impact damage is 26; InRange is inclusive and allows one 5-point lava tick already
            // within 0.6 s.
            Assert.InRange(atImpact, 26, 26 + 5);
            StandIn.Run(4.5f);
            // After 4.5 more seconds the total is 26 + 40, that is eight ticks of 5.
            Assert.Equal(26 + 8 * 5, Lost(e));
        }
    }
}
