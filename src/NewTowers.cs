/*
 * Adds ten new towers to the game by cloning tower prefabs already loaded in memory, giving each
 * clone new stats and a character figure. Setup runs once per scene and builds the following for
 * each tower: an inactive holder for the clones, a copy of the base tower's build-menu slot
 * (hidden until unlocked) with a rendered icon, and an UnlockTowerCard. That card either goes
 * straight into the deck or is attached to the card that unlocks the base tower. A Harmony prefix
 * on Tower.Fire sends firing to OPTower on those clones and leaves every other tower alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnityEngine;
using UnityEngine.UI;

namespace RogueTowerOP
{
    /// <summary>
    /// Las diez torres nuevas: prefab clonado de una torre del juego, hueco en el menú de
    /// construir, carta de desbloqueo e icono. El disparo pasa a OPTower.
    /// </summary>
    public static class NewTowers
    {
        /// <summary>
        /// Each BasePrefab must equal the name of a loaded tower prefab, or Setup skips that entry
        /// with a warning. A Bleed, Burn, Slow or Mana of -1 keeps the base tower's value. Extra is
        /// handed to OPTower, and Target is cast to TargetMode.
        /// </summary>
        public static readonly List<TowerDef> All = new List<TowerDef>
        {
            new TowerDef { Id = "luffy", Name = "Luffy", Desc = "Puño elástico. Cada octavo golpe, Gear 5: puñetazo gigante de área.",
                BasePrefab = "Cannon", Model = Characters.Luffy, Pedestal = Characters.GrassBase,
                Rpm = 50, Range = 3f, Dmg = 22, HpDmg = 4, ArmorDmg = 6, ShieldDmg = 2 },
            new TowerDef { Id = "zoro", Name = "Zoro", Desc = "Tres espadas: cada tajo golpea a todos los enemigos en rango.",
                BasePrefab = "Encampment", Model = Characters.Zoro, Pedestal = Characters.DojoBase,
                Rpm = 40, Range = 2.2f, Dmg = 14, HpDmg = 2, ArmorDmg = 4, ShieldDmg = 2, Bleed = 0.2f },
            new TowerDef { Id = "enel", Name = "Enel", Desc = "Rayo que salta hasta a 5 enemigos, cada salto un 15% más débil.",
                BasePrefab = "LightningTower", Model = Characters.Enel, Pedestal = Characters.CloudBase, Cloud = true,
                Rpm = 45, Range = 3.5f, Dmg = 18, ShieldDmg = 8, Target = 1 },
            new TowerDef { Id = "kizaru", Name = "Kizaru", Desc = "Tres rayos de luz a la vez, a la velocidad de la luz.",
                BasePrefab = "CrossbowTower", Model = Characters.Kizaru, Pedestal = Characters.MarbleBase,
                Rpm = 70, Range = 5f, Dmg = 10, HpDmg = 2, ArmorDmg = 2, ShieldDmg = 2 },
            new TowerDef { Id = "sanji", Name = "Sanji", Desc = "Patada de fuego rápida que quema.",
                BasePrefab = "FlameThrower", Model = Characters.Sanji, Pedestal = Characters.GrassBase,
                Rpm = 110, Range = 2.5f, Dmg = 8, HpDmg = 3, Burn = 0.3f },
            new TowerDef { Id = "jinbe", Name = "Jinbe", Desc = "Ola que arrastra a todos los de la línea y los frena.",
                BasePrefab = "FrostTower", Model = Characters.Jinbe, Pedestal = Characters.WaterBase,
                Rpm = 35, Range = 3.5f, Dmg = 16, ArmorDmg = 4, Slow = 0.3f },
            new TowerDef { Id = "hancock", Name = "Hancock", Desc = "Mellow (30 de maná): petrifica a los de delante. Flechas a 5 enemigos; las piedras reciben x2,5.",
                BasePrefab = "CrossbowTower", Model = Characters.Hancock, Pedestal = Characters.KujaBase,
                Rpm = 60, Range = 3.5f, Dmg = 12, HpDmg = 2, ShieldDmg = 2, Extra = 1 },
            new TowerDef { Id = "law", Name = "Law", Desc = "Room (40 de maná): golpea a todos en rango y hace retroceder a 6. Si no, tajo.",
                BasePrefab = "VampireLair", Model = Characters.Law, Pedestal = Characters.SubBase,
                Rpm = 55, Range = 3f, Dmg = 15, HpDmg = 3, ArmorDmg = 3, Extra = 1 },
            new TowerDef { Id = "akainu", Name = "Akainu", Desc = "Puño de magma que deja un charco de lava ardiendo.",
                BasePrefab = "Morter", Model = Characters.Akainu, Pedestal = Characters.MagmaBase,
                Rpm = 30, Range = 4f, Dmg = 26, ArmorDmg = 8, Burn = 0.5f },
            new TowerDef { Id = "shanks", Name = "Shanks", Desc = "Haki del rey (50 de maná): golpea y aturde a todos en rango. Si no, media luna roja.",
                BasePrefab = "Cannon", Model = Characters.Shanks, Pedestal = Characters.IcePedestal,
                Rpm = 45, Range = 3.5f, Dmg = 20, HpDmg = 4, ArmorDmg = 4, ShieldDmg = 4, Mana = 0.2f, Extra = 2 },
        };

        /// <summary>
        /// Keyed by TowerDef.Id and cleared each time a new holder is built, so it only holds the
        /// current scene's cards.
        /// </summary>
        public static readonly Dictionary<string, UpgradeCard> Cards = new Dictionary<string, UpgradeCard>();
        /// <summary>
        /// Shared material of the first LineRenderer found in any base prefab, in list order; it
        /// stays null if none has one.
        /// </summary>
        public static Material LightningMat;
        /// <summary>
        /// Being inactive keeps the clones' scripts from waking. Being null or destroyed is also
        /// the signal for Setup to rebuild.
        /// </summary>
        private static GameObject holder;   // prefabs fuera de juego hasta que se construye una copia
        /// <summary>
        /// Height that Cloud towers (only Enel here) raise their figure and pedestal.
        /// </summary>
        private const float CloudLift = 0.3f;

        /// <summary>
        /// Harmony by-ref accessor to the private field "tower", so bbTower(b) reads it and
        /// bbTower(b) = x writes it.
        /// </summary>
        private static readonly AccessTools.FieldRef<BuildButtonUI, GameObject> bbTower = AccessTools.FieldRefAccess<BuildButtonUI, GameObject>("tower");
        private static readonly AccessTools.FieldRef<CardManager, List<UpgradeCard>> deckF = AccessTools.FieldRefAccess<CardManager, List<UpgradeCard>>("availableCards");

        /// <summary>
        /// Needs CardManager.instance and the scene's build buttons and unlock cards to exist
        /// already; calls made while the holder lives do nothing.
        /// </summary>
        public static void Setup()
        {
            // The holder lives in the scene, so a new GameScene finds it gone and builds a fresh set.
            if (holder != null) return;
            holder = new GameObject("OP_Prefabs");
            // Deactivated before any cloning, so every clone made under it starts inactive.
            holder.SetActive(false);
            Cards.Clear();
            // FindObjectsOfTypeAll also returns assets and hidden objects; the scene check keeps
            // only buttons placed in a loaded scene, and the null check drops buttons with no
            // tower.
            var buttons = Resources.FindObjectsOfTypeAll<BuildButtonUI>().Where(b => b.gameObject.scene.IsValid() && bbTower(b) != null).ToList();
            var unlockCards = Resources.FindObjectsOfTypeAll<UnlockTowerCard>().Where(c => c.gameObject.scene.IsValid()).ToList();
            LightningMat = All.Select(d => Base(d)?.GetComponentInChildren<LineRenderer>(true)).FirstOrDefault(l => l != null)?.sharedMaterial;

            foreach (TowerDef d in All)
            {
                GameObject basePrefab = Base(d);
                // Matched by reference: the button whose tower field is that very prefab asset,
                // not a copy of it.
                BuildButtonUI baseBtn = buttons.FirstOrDefault(b => bbTower(b) == basePrefab);
                // A missing base skips only this tower; the loop carries on with the rest.
                if (basePrefab == null || baseBtn == null) { Plugin.Log.LogWarning("Sin torre base " + d.BasePrefab + " para " + d.Id); continue; }
                GameObject prefab = MakePrefab(d, basePrefab);

                // The slot is taken to be the button's parent, and the copy is placed beside it
                // under the same layout parent.
                GameObject baseSlot = baseBtn.transform.parent.gameObject;
                GameObject slot = UnityEngine.Object.Instantiate(baseSlot, baseSlot.transform.parent);
                slot.name = "OP_" + d.Id;
                // Stays hidden until its card is played, when UnlockTower activates the slot.
                slot.SetActive(false);
                BuildButtonUI btn = slot.GetComponentInChildren<BuildButtonUI>(true);
                bbTower(btn) = prefab;
                Image icon = btn.GetComponentsInChildren<Image>(true).FirstOrDefault(i => i.name == "Icon");
                // Only a child named exactly "Icon" gets the new sprite; otherwise the copied base
                // icon is kept.
                if (icon != null) icon.sprite = ToSprite(Icons.Render(d.Id, d.Model));

                var card = new GameObject("OP_Card_" + d.Id).AddComponent<UnlockTowerCard>();
                // Parented to the card manager so the card lives and dies with it.
                card.transform.SetParent(CardManager.instance.transform, false);
                card.title = d.Name;
                card.description = d.Desc;
                Texture2D flag = Icons.Flag(d.Id);
                // Without a flag texture the card keeps no image.
                if (flag != null) card.image = ToSprite(flag);
                card.towerSlot = slot;
                card.isTower = true;
                Cards[d.Id] = card;
                // Con la torre base abierta desde el principio la carta va al mazo; si no, la
                // trae la carta que abre la torre base.
                UnlockTowerCard opener = unlockCards.FirstOrDefault(c => c.towerSlot == baseSlot);
                // Towers that share a base end up in the same place: Luffy and Shanks both follow
                // Cannon, and Kizaru and Hancock both follow CrossbowTower.
                if (baseSlot.activeSelf) deckF(CardManager.instance).Add(card);
                else if (opener != null) opener.unlocks.Add(card);
                else Plugin.Log.LogWarning("Carta " + d.Id + " sin sitio: nada abre " + d.BasePrefab);
            }
        }

        /// <summary>
        /// Finds the prefab asset, not a scene instance (its scene is invalid), by exact name,
        /// taking the first match. It scans every loaded Tower each call, and Setup calls it twice
        /// per definition.
        /// </summary>
        private static GameObject Base(TowerDef d)
        {
            return Resources.FindObjectsOfTypeAll<Tower>().Select(t => t.gameObject)
                .FirstOrDefault(g => !g.scene.IsValid() && g.name == d.BasePrefab);
        }

        /// <summary>
        /// Clones the base under the holder, tags it with OPTower, writes the definition's stats
        /// into Tower's private base fields, then builds the figure.
        /// </summary>
        private static GameObject MakePrefab(TowerDef d, GameObject basePrefab)
        {
            GameObject p = UnityEngine.Object.Instantiate(basePrefab, holder.transform);
            p.name = "OP_" + d.Id;
            Tower tw = p.GetComponent<Tower>();
            OPTower op = p.AddComponent<OPTower>();
            op.DefId = d.Id;
            op.Extra = d.Extra;

            Traverse t = Traverse.Create(tw);
            t.Field("baseRPM").SetValue(d.Rpm);
            t.Field("baseRange").SetValue(d.Range);
            t.Field("baseDamage").SetValue(d.Dmg);
            t.Field("baseHealthDamage").SetValue(d.HpDmg);
            t.Field("baseArmorDamage").SetValue(d.ArmorDmg);
            t.Field("baseShieldDamage").SetValue(d.ShieldDmg);
            // -1 means "keep the base tower's value"; any other number, 0 included, overwrites it.
            if (d.Bleed != -1) t.Field("baseBleedPercentage").SetValue(d.Bleed);
            if (d.Burn != -1) t.Field("baseBurnPercentage").SetValue(d.Burn);
            if (d.Slow != -1) t.Field("baseSlowPercentage").SetValue(d.Slow);
            // A positive rate turns mana use on and 0 turns it off. Shanks' 0.2 gives consumesMana
            // true with a rate of 0.2.
            if (d.Mana != -1) { tw.consumesMana = d.Mana > 0; tw.manaConsumptionRate = d.Mana; }
            tw.targetMode = (TargetMode)d.Target;
            // Called only after every base field is written.
            tw.SetStats();

            // La figura se monta como la de una skin; el componente se quita luego para que no
            // salga el botón de skin.
            var sk = p.AddComponent<OPSkin>();
            // Base is the clone's own name, e.g. "OP_luffy"; Lift is 0.3 for cloud towers and 0
            // otherwise.
            sk.Apply(new SkinDef { Id = d.Id, Name = d.Name, Base = p.name, Model = d.Model, Pedestal = d.Pedestal,
                Lift = d.Cloud ? CloudLift : 0f });
            // DestroyImmediate removes the component at once, rather than at the end of the frame
            // as Destroy would.
            UnityEngine.Object.DestroyImmediate(sk);
            // Looks up the pedestal child by the name OPPed.
            if (d.Cloud) p.transform.Find("OPPed").localPosition = Vector3.up * CloudLift;   // la nube flota
            return p;
        }

        private static Sprite ToSprite(Texture2D tex)
        {
            // Uses the whole texture with a centred pivot.
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }

    // El disparo de una torre con OPTower es el ataque de su personaje.
    [HarmonyPatch(typeof(Tower), "Fire")]
    internal static class Tower_Fire_OP
    {
        /// <summary>
        /// Returning false skips the original Fire for OP towers; true lets ordinary towers fire as
        /// usual.
        /// </summary>
        private static bool Prefix(Tower __instance)
        {
            OPTower op = __instance.GetComponent<OPTower>();
            if (op == null) return true;
            op.Fire();
            return false;
        }
    }
}
