/*
 * Gives a tower a replacement attack chosen by DefId. Fire reads the tower's current target
 * through Harmony field references, pays mana, counts the shot and dispatches to the attack
 * routine for that DefId. Each routine reuses the tower's own damage, crit and status values
 * through Hit, and finds enemies with overlap queries on the tower's enemy layer mask. Coroutines
 * (Punch, Fly, Spin, Splash, MagmaFist) drive anything that moves over time. The per-instance
 * nextSpecial timer gates the mana-costing specials, while static state tracks petrified enemies,
 * cached boss names and a reverse waypoint map used to push enemies back along the path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnityEngine;

namespace RogueTowerOP
{
    // Añadido a la torre que toque con una habilidad OP. Reutiliza las bases de la torre
    // (daño, críticos, efectos) y sustituye el disparo por el ataque de esa versión.
    public class OPTower : MonoBehaviour
    {
        /// <summary>
        /// Selects the attack in Fire's switch and the turret turning in Update; a value the switch
        /// doesn't list still pays mana and counts the shot, then does nothing else.
        /// </summary>
        public string DefId;
        public int Extra;

        /// <summary>
        /// Harmony references into private Tower fields: each delegate returns the field by ref for
        /// a given tower, so it can be read or, as TestFire does, assigned.
        /// </summary>
        private static readonly AccessTools.FieldRef<Tower, GameObject> targetF =
            AccessTools.FieldRefAccess<Tower, GameObject>("currentTarget");
        private static readonly AccessTools.FieldRef<Tower, GameObject> turretF =
            AccessTools.FieldRefAccess<Tower, GameObject>("turret");
        private static readonly AccessTools.FieldRef<Tower, Transform> muzzleF =
            AccessTools.FieldRefAccess<Tower, Transform>("muzzle");
        private static readonly AccessTools.FieldRef<Tower, LayerMask> enemyMaskF =
            AccessTools.FieldRefAccess<Tower, LayerMask>("enemyLayerMask");
        private static readonly AccessTools.FieldRef<Tower, GameObject> projF =
            AccessTools.FieldRefAccess<Tower, GameObject>("projectile");
        private static readonly AccessTools.FieldRef<Tower, float> projSpeedF =
            AccessTools.FieldRefAccess<Tower, float>("projectileSpeed");

        /// <summary>
        /// The Tower on the same GameObject, fetched in Awake; the attacks read damage, range and
        /// status values from it.
        /// </summary>
        private Tower tw;
        /// <summary>
        /// Time.time from which the next special of the hancock, law or shanks branch may fire;
        /// starting at 0 lets the first eligible shot cast it.
        /// </summary>
        private float nextSpecial;
        /// <summary>
        /// Shots that passed the target and mana checks; used for the Gear 5 cadence and to thin
        /// out sounds, and overwritten by SetShots.
        /// </summary>
        private int shots;
        private Transform figure;   // figura OP sobre la torreta

        private void Awake()
        {
            tw = GetComponent<Tower>();
            GameObject t = turretF(tw);
            // Looked up once; if the turret field is null or has no child named OPFigure, figure
            // stays null and Punch skips showing it.
            figure = t != null ? t.transform.Find("OPFigure") : null;
        }

        // Enel gira la torreta hacia su objetivo
        private void Update()
        {
            // Only the enel tower turns its head here; the others leave the turret to the tower.
            if (DefId == "enel" && tw != null)
            {
                GameObject target = targetF(tw);
                GameObject head = turretF(tw);
                if (target != null && head != null)
                {
                    Vector3 d = target.transform.position - head.transform.position;
                    // Zeroing y keeps the turret level, so LookRotation only yaws it.
                    d.y = 0;
                    // Skips near-zero directions, which have no facing; Slerp by deltaTime*10
                    // closes about a sixth of the remaining angle per frame at 60 fps, so it eases
                    // rather than snaps.
                    if (d.sqrMagnitude > 0.001f)
                        head.transform.rotation = Quaternion.Slerp(head.transform.rotation, Quaternion.LookRotation(d), Time.deltaTime * 10f);
                }
            }
        }

        // consume maná igual que un ataque normal
        private bool PayMana()
        {
            // Towers that don't consume mana fire for free.
            if (!tw.consumesMana) return true;
            // Cost is damage times the mana consumption factor, truncated: damage 25 with factor
            // 0.5 gives 12.5, cast to 12.
            int cost = (int)(tw.damage * tw.finalManaConsumption);
            // A false here makes Fire abandon the shot before it is counted.
            if (!ResourceManager.instance.CheckMana(cost)) return false;
            ResourceManager.instance.SpendMana(cost);
            return true;
        }

        // aplica el daño igual que el resto de torres del juego
        private void Hit(GameObject e, float mult = 1f, float extraStun = 0f)
        {
            // Also catches a destroyed enemy, since Unity's == treats it as null, so callbacks can
            // pass targets that died mid-flight.
            if (e == null) return;
            // Objects without an IDamageable component are skipped without error.
            IDamageable d = e.GetComponent<IDamageable>();
            // Damage is scaled by mult and rounded: damage 10 at mult 0.85 gives 8.5, which
            // Mathf.RoundToInt rounds to the even 8; extraStun adds to the stun chance, clamped to
            // 0..1, so an extra 1 gives chance 1.
            if (d != null)
                d.TakeDamage(tw.towerType, Mathf.RoundToInt(tw.damage * mult), tw.healthDamage, tw.armorDamage,
                    tw.shieldDamage, tw.slowPercent, tw.bleedPercent, tw.burnPercent, tw.poisonPercent,
                    tw.critChance, Mathf.Clamp01(tw.stunChance + extraStun));
        }

        /// <summary>
        /// Sphere overlap on the tower's enemy mask, trigger colliders included; the centre is
        /// dropped to y = 0 so searches happen at ground level whatever height p has.
        /// </summary>
        private Collider[] Around(Vector3 p, float r)
        {
            p.y = 0;
            return Physics.OverlapSphere(p, r, enemyMaskF(tw), QueryTriggerInteraction.Collide);
        }

        /// <summary>
        /// Moving the counter shifts where the modulo-based Gear 5 punches and sound throttles
        /// fall.
        /// </summary>
        public void SetShots(int n) => shots = n;

        // disparo artificial para inspeccionar los modelos sin esperar a un enemigo real
        public void TestFire(GameObject target)
        {
            // Writes the target into the tower's private currentTarget by ref, then takes the
            // normal Fire path, mana payment included.
            if (tw == null) tw = GetComponent<Tower>();
            targetF(tw) = target;
            Fire();
        }

        public void Fire()
        {
            // Fetched again in case Fire runs before Awake.
            if (tw == null) tw = GetComponent<Tower>();
            GameObject target = targetF(tw);
            // No target or unpaid mana ends the shot before anything is counted.
            if (target == null || !PayMana()) return;
            shots++;
            // While Shot.Dir is set, a per-DefId fire count is kept; TryGetValue leaves fc at 0
            // for a first entry.
            if (!string.IsNullOrEmpty(Shot.Dir))
            {
                int fc;
                Shot.FireCount.TryGetValue(DefId, out fc);
                Shot.FireCount[DefId] = fc + 1;
            }

            // The hancock, law and shanks branches may charge further mana through PayFlat for
            // their specials, on top of PayMana above.
            switch (DefId)
            {
                case "luffy":
                    // shots is incremented first, so the 8th, 16th and so on paid shots are Gear
                    // 5.
                    StartCoroutine(Punch(target, shots % 8 == 0));
                    break;
                case "zoro":
                    Slash();
                    break;
                case "enel":
                    Lightning(target);
                    break;
                case "kizaru":
                    LightBeams(target);
                    break;
                case "sanji":
                    Kick(target);
                    break;
                case "jinbe":
                    Wave(target);
                    break;
                case "hancock":
                    HancockAttack(target);
                    break;
                case "law":
                    LawAttack(target);
                    break;
                case "akainu":
                    StartCoroutine(MagmaFist(target));
                    break;
                case "shanks":
                    ShanksAttack(target);
                    break;
            }
        }

        // puño elástico; cada octavo disparo es Gear 5 (más grande y de área)
        private IEnumerator Punch(GameObject target, bool gear5)
        {
            Transform muzzle = muzzleF(tw);
            // Gear 5 uses its own figure names and models: the white inflatable fist and a white
            // arm instead of the skin-coloured one.
            GameObject fist = Skins.Figure(gear5 ? "fist5" : "fist", gear5 ? new Func<VoxelModel>(Gear5Fist) : Characters.LuffyFist,
                null, out _);
            GameObject arm = Skins.Figure(gear5 ? "arm5" : "arm", gear5
                    ? new Func<VoxelModel>(() => Segment(new Color32(240, 240, 240, 255)))
                    : new Func<VoxelModel>(() => Segment(new Color32(246, 201, 162, 255))), null, out _);
            // The Gear 5 fist is 2.6 times normal size; the arm's thickness is set in Place and is
            // not scaled.
            float scale = gear5 ? 2.6f : 1f;
            UnityEngine.Object.Destroy(fist, 1f);   // por si la torre se va a mitad del puñetazo
            UnityEngine.Object.Destroy(arm, 1f);
            fist.transform.localScale = Vector3.one * scale * Skins.FigureScale;
            SFXManager.instance.PlaySound(Sound.ArrowShot, transform.position);
            if (figure) figure.gameObject.SetActive(true);
            // With no target the punch reaches tw.range along the muzzle's forward direction.
            Vector3 from = muzzle.position, end = target != null
                ? target.transform.position + Vector3.up * 0.3f : from + muzzle.forward * tw.range;
            // The punch lasts 0.18 s: 0.07 s going out, 0.11 s coming back.
            for (float t = 0; t < 0.18f; t += Time.deltaTime)
            {
                // End and start are re-read each frame so the arm follows a moving enemy and
                // muzzle.
                if (target != null) end = target.transform.position + Vector3.up * 0.3f;
                from = muzzle.position;
                float ext = t < 0.07f ? t / 0.07f : 1f - (t - 0.07f) / 0.11f;   // sale y vuelve
                // ext rises 0 to 1 over the first 0.07 s and falls back over the next 0.11 s; at t
                // = 0.125 it is 1 - 0.055/0.11 = 0.5, halfway back.
                Vector3 tip = Vector3.Lerp(from, end, ext);
                Place(arm.transform, fist.transform, from, tip);
                // Triggers the hit once, on the first frame whose time reaches 0.07 s, by checking
                // that the previous frame's time was still below it.
                if (t >= 0.07f && t - Time.deltaTime < 0.07f)
                    OnPunchHit(target, end, gear5);
                yield return null;
            }
            UnityEngine.Object.Destroy(fist);
            UnityEngine.Object.Destroy(arm);
        }

        private void OnPunchHit(GameObject target, Vector3 at, bool gear5)
        {
            // A normal punch damages only the target, at base damage.
            if (!gear5)
            {
                Hit(target);
                FX.Burst(at, new[] { K("ffcfa0"), K("ffffff"), K("ff9a6a") }, 5, 1.4f, 0.06f, 0.3f, 4f, false);
                return;
            }
            // Gear 5: puñetazo hinchable de área + onda de choque
            foreach (Collider c in Around(at, 1.6f))
                Hit(c.gameObject, 2f, 0.35f);
            SFXManager.instance.PlaySound(Sound.CannonballExplode, at);
            Effects.Ring(at, 1.6f, new Color(1f, 1f, 1f), 0.25f, 0.12f);
            FX.Burst(at, new[] { K("ffffff"), K("f0f0ff"), K("ffd9ec") }, 22, 3.5f, 0.1f, 0.6f, 3f, true);
        }

        /// <summary>
        /// Stretches the one-cube arm from the muzzle to the tip along its z axis and places the
        /// fist at the tip, both facing the same way.
        /// </summary>
        private static void Place(Transform arm, Transform fist, Vector3 from, Vector3 to)
        {
            Vector3 d = to - from;
            // Length is floored at 0.01 so the arm's z scale can't reach zero.
            float len = Mathf.Max(0.01f, d.magnitude);
            // A near-zero direction falls back to identity, since LookRotation needs a non-zero
            // vector.
            Quaternion rot = d.sqrMagnitude > 0.0001f ? Quaternion.LookRotation(d) : Quaternion.identity;
            arm.position = from;
            arm.rotation = rot;
            // Dividing by VoxelModel.Size turns world length into cube scale; x and y stay at 0.07
            // * 21 = 1.47.
            arm.localScale = new Vector3(0.07f * 21f, 0.07f * 21f, len / VoxelModel.Size);   // grosor constante
            fist.position = to;
            fist.rotation = rot;
        }

        /// <summary>
        /// Bolt model: a thin core along z from -6 to 2, a wider cross around z -2 to 1, and a
        /// white voxel at z = 3.
        /// </summary>
        private static VoxelModel LightBolt()
        {
            VoxelModel m = new VoxelModel();
            m.Box(0, 0, -6, 0, 0, 2, new Color32(255, 240, 160, 255));
            m.Box(-1, 0, -2, 1, 0, 1, new Color32(255, 210, 58, 255));
            m.Box(0, -1, -2, 0, 1, 1, new Color32(255, 210, 58, 255));
            m.Set(0, 0, 3, new Color32(255, 255, 255, 255));
            return m;
        }

        private static VoxelModel Segment(Color32 c)   // un cubo: se estira hasta el hueco
        {
            VoxelModel m = new VoxelModel();
            m.Set(0, 0, 0, c);
            return m;
        }

        private static VoxelModel Gear5Fist()          // hinchable blanco con pompones
        {
            VoxelModel m = new VoxelModel();
            m.Box(-1, -1, 0, 1, 1, 2, new Color32(245, 245, 245, 255));
            m.Set(-1, 1, 2, new Color32(220, 220, 225, 255));
            m.Set(1, 1, 2, new Color32(220, 220, 225, 255));
            return m;
        }

        /// <summary>
        /// Zoro hits every enemy collider within range of the tower itself, not only the target,
        /// then spins the turret and shows three arcs.
        /// </summary>
        private void Slash()
        {
            Collider[] near = Around(transform.position, tw.range);
            Color32[] cols = { K("7aff7a"), K("5fd45f"), K("3ac85a") };
            foreach (Collider c in near)
            {
                Hit(c.gameObject);
                FX.Burst(c.transform.position + Vector3.up * 0.3f, cols, 4, 1.4f, 0.06f, 0.3f, 4f, true);
            }
            // tres arcos que giran alrededor de la torre a la vez
            SFXManager.instance.PlaySound(Sound.SwordSlash, transform.position);
            StartCoroutine(Spin());
            for (int i = 0; i < 3; i++)
            {
                GameObject a = Skins.Figure("zoroslash", () => FX.RingArc(24, 110f, K("7aff7a"), K("26bf71")), transform, out _);
                a.transform.localPosition = Vector3.up * (0.35f + i * 0.15f);
                // The three arcs sit 0.15 apart in height, 120 degrees apart in yaw, and tilt -8,
                // 0 and +8 degrees for i = 0, 1, 2.
                a.transform.localRotation = Quaternion.Euler(0, i * 120f, i * 8f - 8f);
                // Arc size follows range: range 3.2 gives scale 2.
                a.transform.localScale = Vector3.one * (tw.range / 1.6f);
                a.AddComponent<SpinFade>().Init(900f, 0.25f);
            }
        }

        /// <summary>
        /// Gives the turret one full yaw turn over 0.25 s relative to its start, then restores the
        /// start rotation so no leftover angle from frame steps remains.
        /// </summary>
        private IEnumerator Spin()
        {
            GameObject head = turretF(tw);
            // No turret, nothing to spin.
            if (head == null) yield break;
            Quaternion start = head.transform.rotation;
            for (float t = 0; t < 0.25f; t += Time.deltaTime)
            {
                head.transform.rotation = start * Quaternion.Euler(0, 360f * (t / 0.25f), 0);
                yield return null;
            }
            head.transform.rotation = start;
        }

        /// <summary>
        /// Chains from the target to up to four more enemies, each the nearest unhit enemy within
        /// 2.5 of the previous link.
        /// </summary>
        private void Lightning(GameObject target)
        {
            Transform muzzle = muzzleF(tw);
            // Bolt points start at the muzzle and gain one point per link.
            List<Vector3> pts = new List<Vector3> { muzzle.position };
            HashSet<GameObject> done = new HashSet<GameObject>();
            GameObject cur = target;
            // The multiplier drops 15% per jump: 1, 0.85, 0.7225, 0.614, 0.522 across five links.
            float dmg = 1f;
            for (int i = 0; i < 5 && cur != null; i++)
            {
                // Marking before the search keeps the chain from jumping back to an enemy already
                // hit, including the current one.
                done.Add(cur);
                Hit(cur, dmg);
                pts.Add(cur.transform.position + Vector3.up * 0.3f);
                dmg *= 0.85f;
                // siguiente objetivo: el enemigo más cercano a este, no tocado aún
                GameObject next = null;
                float best = float.MaxValue;
                foreach (Collider c in Around(cur.transform.position, 2.5f))
                {
                    if (done.Contains(c.gameObject)) continue;
                    float d = (c.transform.position - cur.transform.position).sqrMagnitude;
                    if (d < best) { best = d; next = c.gameObject; }
                }
                // A null next, when no unhit enemy is near, ends the chain early.
                cur = next;
            }
            SFXManager.instance.PlaySound(Sound.MissileExplode, transform.position);

            Effects.Bolt(pts, new Color(1f, 0.92f, 0.35f), 0.16f);
            Color32[] sp = { K("fff47f"), K("ffd93d"), K("ffffff") };
            // Starts at 1 to skip the muzzle point, so sparks appear only at enemies.
            for (int i = 1; i < pts.Count; i++)
                FX.Burst(pts[i], sp, 4, 2f, 0.05f, 0.25f, 2f, true);
        }

        /// <summary>
        /// Fires glowing bolts at the target and up to two more enemies in range, chosen by
        /// closeness to the target.
        /// </summary>
        private void LightBeams(GameObject target)
        {
            Transform muzzle = muzzleF(tw);
            List<GameObject> targets = new List<GameObject> { target };
            // Sorting by distance to the target puts the target itself first when it is in the
            // overlap, where it is skipped as a duplicate.
            foreach (Collider c in Around(transform.position, tw.range).OrderBy(c => (c.transform.position - target.transform.position).sqrMagnitude))
            {
                // Caps the list at three, the target included.
                if (targets.Count >= 3) break;
                if (!targets.Contains(c.gameObject)) targets.Add(c.gameObject);
            }
            Color32[] gold = { K("fff47f"), K("ffd93d"), K("ffffff") };
            foreach (GameObject t in targets)
            {
                GameObject vis = Skins.Figure("lightbolt", LightBolt, null, out _);
                vis.transform.localScale = Vector3.one * Skins.FigureScale;
                // Bolts fly at speed 30 with no arc; damage is dealt on arrival through the
                // callback, not at launch.
                StartCoroutine(Fly(vis, muzzle.position, t, 30f, 0f, gold, true,
                    at =>
                    {
                        // t is the foreach variable, captured per iteration, so each callback hits
                        // its own enemy.
                        Hit(t);
                        FX.Burst(at, gold, 8, 2.4f, 0.07f, 0.35f, 1f, true);
                    }));
            }
            FX.Burst(muzzle.position, gold, 6, 1.5f, 0.06f, 0.25f, 0f, true);
            SFXManager.instance.PlaySound(Sound.LaserShoot, transform.position);
        }

        /// <summary>
        /// Prepends the # that TryParseHtmlString expects for a hex colour; Color converts
        /// implicitly to Color32.
        /// </summary>
        private static Color32 K(string hex)
        {
            ColorUtility.TryParseHtmlString("#" + hex, out Color c);
            return c;
        }

        // nombres de los jefes del juego (la lista es privada; se lee una vez y se cachea)
        private static HashSet<string> bossNames;
        /// <summary>
        /// The name set is built once, on the first call, from five single boss fields and three
        /// boss arrays read off SpawnManager by reflection; its content depends on
        /// SpawnManager.instance at that moment.
        /// </summary>
        public static bool IsBoss(GameObject e)
        {
            if (bossNames == null)
            {
                bossNames = new HashSet<string>();
                SpawnManager sm = SpawnManager.instance;
                if (sm != null)
                {
                    Traverse tr = Traverse.Create(sm);
                    foreach (string f in new[] { "level15Boss", "level25Boss", "level35Boss", "level45Boss", "endlessBoss" })
                    {
                        GameObject g = tr.Field(f).GetValue<GameObject>();
                        // Prefab names are stored, to be matched against spawned enemy names.
                        if (g != null) bossNames.Add(g.name);
                    }
                    foreach (string f in new[] { "tier2Bosses", "tier3Bosses", "tier4Bosses" })
                    {
                        GameObject[] gs = tr.Field(f).GetValue<GameObject[]>();
                        if (gs != null) foreach (GameObject g in gs) if (g != null) bossNames.Add(g.name);
                    }
                }
            }
            // The enemy's name passes through Skins.Clean before the lookup.
            if (bossNames.Contains(Skins.Clean(e.name))) return true;
            // los enemigos con nombre propio también cuentan como jefes
            Enemy en = e.GetComponent<Enemy>();
            // Any enemy whose private name field is non-empty counts too.
            return en != null && !string.IsNullOrEmpty(enemyName(en));
        }

        private static readonly AccessTools.FieldRef<Enemy, string> enemyName =
            AccessTools.FieldRefAccess<Enemy, string>("name");

        // reinicia el tiempo de espera del especial
        public void ResetSpecial() => nextSpecial = 0f;

        /// <summary>
        /// Fixed cost for specials, charged even when the tower doesn't consume mana, and on top of
        /// what Fire paid.
        /// </summary>
        private bool PayFlat(int mana)
        {
            if (!ResourceManager.instance.CheckMana(mana)) return false;
            ResourceManager.instance.SpendMana(mana);
            return true;
        }

        /// <summary>
        /// A point 0.3 above the enemy's pivot, used as aim and impact point.
        /// </summary>
        private static Vector3 Mid(GameObject e) => e.transform.position + Vector3.up * 0.3f;

        // figura voxel que vuela hasta el enemigo dejando estela
        private IEnumerator Fly(GameObject vis, Vector3 from, GameObject target, float speed, float arc,
            Color32[] trail, bool glow, Action<Vector3> onHit)
        {
            // Aims at the target's midpoint, or at the start point if the target is already gone.
            Vector3 end = target != null ? Mid(target) : from;
            // Flight time comes from the starting distance, floored at 0.3: 6 units at speed 30
            // take 0.2 s, and it is not recomputed when the target moves.
            float dist = Mathf.Max(0.3f, Vector3.Distance(from, end));
            float time = dist / speed;
            if (vis != null) UnityEngine.Object.Destroy(vis, time + 1f);   // por si la torre se va en vuelo
            float nextBit = 0f;
            for (float t = 0; t < time; t += Time.deltaTime)
            {
                if (target != null) end = Mid(target);
                float k = t / time;
                // The arc adds a parabola 4 * arc * k * (1 - k), peaking at height arc at k = 0.5:
                // arc 1.2 lifts the magma fist 1.2 at mid-flight.
                Vector3 p = Vector3.Lerp(from, end, k) + Vector3.up * arc * 4f * k * (1f - k);
                // A point 5% further along sets the facing, so the figure points along its curved
                // path.
                float k2 = Mathf.Min(1f, k + 0.05f);
                Vector3 p2 = Vector3.Lerp(from, end, k2) + Vector3.up * arc * 4f * k2 * (1f - k2);
                if (vis != null)
                {
                    vis.transform.position = p;
                    if ((p2 - p).sqrMagnitude > 0.000001f) vis.transform.rotation = Quaternion.LookRotation(p2 - p);
                }
                // At most one trail particle per frame, and none closer than 0.025 s of flight
                // time to the previous one.
                if (trail != null && t >= nextBit)
                {
                    nextBit = t + 0.025f;
                    FX.Bit(p + UnityEngine.Random.insideUnitSphere * 0.04f,
                        trail[UnityEngine.Random.Range(0, trail.Length)],
                        UnityEngine.Random.insideUnitSphere * 0.3f, 0.07f, 0.35f, -0.5f, glow);
                }
                yield return null;
            }
            if (vis != null) UnityEngine.Object.Destroy(vis);
            // onHit receives the last end point even if the target died; Hit ignores the null
            // target in that case.
            onHit(end);
        }

        // ============================================================ Sanji: patada de fuego con estela

        private void Kick(GameObject target)
        {
            // Sanji's damage is instant; the flames are only visual.
            Hit(target);
            Vector3 at = Mid(target);
            Vector3 from = muzzleF(tw).position;
            // la pierna lanza llamas mientras recorre el camino hasta el objetivo
            FX.Burst(at, FireCols, 7, 1.6f, 0.08f, 0.45f, -2f, true);
            // Five flame bits at fractions 0, 0.2, 0.4, 0.6 and 0.8 from muzzle to target, cycling
            // the fire colours.
            for (int i = 0; i < 5; i++)
                FX.Bit(Vector3.Lerp(from, at, i / 5f), FireCols[i % FireCols.Length],
                    Vector3.up * 0.4f, 0.09f, 0.22f, 0f, true);
            // The slash sound plays only on every third shot.
            if (shots % 3 == 0) SFXManager.instance.PlaySound(Sound.SwordSlash, transform.position);
        }

        // ============================================================ Jinbé: ola

        private void Wave(GameObject target)
        {
            // The wave starts at the tower, at the target's height, and runs level toward it for
            // the full range.
            Vector3 from = transform.position;
            from.y = target.transform.position.y;
            Vector3 d = target.transform.position - from;
            d.y = 0;
            // A target directly under the tower falls back to the tower's forward.
            if (d.sqrMagnitude < 0.001f) d = transform.forward;
            d.Normalize();
            Vector3 end = from + d * tw.range;
            // A 0.55-radius capsule along the whole path picks who is hit, so enemies lined up
            // behind the target are hit too.
            Collider[] hit = Physics.OverlapCapsule(from, end, 0.55f, enemyMaskF(tw), QueryTriggerInteraction.Collide);
            foreach (Collider c in hit)
            {
                Hit(c.gameObject);
                FX.Burst(Mid(c.gameObject), WaterCols, 5, 1.8f, 0.07f, 0.4f, 7f, false);
            }
            // cresta que recorre la estela
            FX.Slide("wave", FX.WaveCrest, from + d * 0.3f, end, 0.40f, 1.05f);
            // Splash drops bursts roughly every 0.05 s along the path over 0.4 s, then a larger
            // one at the end.
            StartCoroutine(Splash(from, end, 0.4f));
            SFXManager.instance.PlaySound(Sound.Waterball, transform.position);
        }

        private IEnumerator Splash(Vector3 from, Vector3 to, float time)
        {
            for (float t = 0; t < time; t += 0.05f)
            {
                FX.Burst(Vector3.Lerp(from, to, t / time) + Vector3.up * 0.2f, WaterCols, 3, 1.3f, 0.07f, 0.4f, 7f, false,
                    Vector3.up * 1.2f);
                yield return new WaitForSeconds(0.05f);
            }
            FX.Burst(to + Vector3.up * 0.2f, WaterCols, 10, 2f, 0.08f, 0.5f, 7f, false, Vector3.up * 1.5f);
        }

        private static readonly Color32[] FireCols = { K("fff08a"), K("ffa82a"), K("fff4c7"), K("e8401a") };

        // ============================================================ Hancock: Flor petrificante

        // primer enemigo que sigue petrificado
        public static GameObject AnyStoned() =>
            stoneUntil.Where(kv => kv.Key != null && Time.time < kv.Value).Select(kv => kv.Key.gameObject).FirstOrDefault();

        /// <summary>
        /// Counts as stoned only while its stone time hasn't passed and its freezeTime is still
        /// positive, so anything that zeroes the freeze ends the stone bonus too.
        /// </summary>
        private static bool Stoned(GameObject e)
        {
            Enemy en = e != null ? e.GetComponent<Enemy>() : null;
            return en != null && stoneUntil.TryGetValue(en, out float u) && Time.time < u
                && freezeF(en) > 0f;
        }

        private static readonly AccessTools.FieldRef<Enemy, float> freezeF =
            AccessTools.FieldRefAccess<Enemy, float>("freezeTime");
        private static readonly AccessTools.FieldRef<Enemy, Renderer> rendF =
            AccessTools.FieldRefAccess<Enemy, Renderer>("renderer");
        /// <summary>
        /// Enemy to the Time.time when its petrification ends; a new petrify overwrites the entry.
        /// </summary>
        private static readonly Dictionary<Enemy, float> stoneUntil = new Dictionary<Enemy, float>();

        private static readonly Color32[] PinkCols = { K("ff5aa0"), K("ff9ad0"), K("ffe6f2") };
        private static readonly Color32[] StoneCols = { K("9e9e97"), K("6f6f68"), K("bdbdb5") };
        private static readonly Color StoneColor = new Color(0.62f, 0.62f, 0.58f);
        private static readonly Color32[] WaterCols = { K("b8f0ff"), K("7fd8ff"), K("e8faff") };
        private static readonly Color32[] RoomCols = { K("8ad8ff"), K("ffffff"), K("cdeeff") };
        private static readonly Color32[] LavaCols = { K("ffd93d"), K("ff8a3d"), K("e8401a"), K("fff0b0") };
        private static readonly Color32[] SmokeCols = { K("5a5560"), K("2f2a30"), K("22262c") };
        private static readonly Color32[] HakiCols = { K("201820"), K("c81a2a"), K("2a222a") };
        private static readonly Color32[] RedCols = { K("e82a2a"), K("fff0f0"), K("ff8a8a") };
        /// <summary>
        /// Static, so it totals petrifications across all OP towers.
        /// </summary>
        public static int StoneCount;

        // petrifica unos segundos (los jefes no se petrifican)
        private static void Petrify(GameObject e, float secs)
        {
            Enemy en = e != null ? e.GetComponent<Enemy>() : null;
            // Bosses and objects without an Enemy component are left untouched.
            if (en == null || IsBoss(e)) return;
            // Max keeps a longer existing freeze: 3 s left and 1.5 s requested stays 3.
            freezeF(en) = Mathf.Max(freezeF(en), secs);
            Renderer r = rendF(en);
            // Reading material gives this renderer its own material instance, so only this enemy
            // turns grey.
            if (r != null) r.material.color = StoneColor;
            stoneUntil[en] = Time.time + secs;
            StoneCount++;
            // foto de la piedra cuando se están capturando fotos de ataque
            if (!string.IsNullOrEmpty(Shot.Dir)) Shot.StonePhoto(e);
            FX.Burst(Mid(e), StoneCols, 10, 1.4f, 0.08f, 0.45f, 5f, false);
            // aviso en pantalla si están activados los textos de estado
            try
            {
                // Any exception from the popup is swallowed; the freeze, colour and record are
                // already applied by then.
                if (OptionsMenu.instance != null && OptionsMenu.instance.showConditionText)
                {
                    DamageNumber dn = ObjectPool.instance.SpawnObject(ObjectPool.ObjectType.TextPopup,
                        e.transform.position, Quaternion.identity).GetComponent<DamageNumber>();
                    dn.SetText("PIEDRA", "Grey", 1f);
                    dn.SetHoldTime(0.5f);
                }
            }
            catch { }
        }

        private void HancockAttack(GameObject target)
        {
            // Diagnostic log only while Shot.Dir is set.
            if (!string.IsNullOrEmpty(Shot.Dir))
                Plugin.Log.LogInfo("SHOT hancock dispara: especial listo=" + (Time.time >= nextSpecial) + " mana=" + ResourceManager.instance.CheckMana(30));
            // The special needs both the cooldown and 30 more mana; otherwise the normal arrows
            // fire, so lacking mana for the special doesn't lose the shot.
            if (Time.time >= nextSpecial && PayFlat(30))
            {
                // Cooldown of 8 s counted from the cast.
                nextSpecial = Time.time + 8f;
                StartCoroutine(Mellow(target));
            }
            else
            {
                SlaveArrow(target);
            }
        }

        // abanico de corazones: golpea a los de delante y petrifica a los que no son jefes
        private IEnumerator Mellow(GameObject target)
        {
            Vector3 from = muzzleF(tw).position;
            // Facing runs from the tower's position toward the target, flattened; the visuals
            // start at the muzzle.
            Vector3 dir = (target != null ? target.transform.position : from + transform.forward) - transform.position;
            dir.y = 0;
            if (dir.sqrMagnitude < 0.0001f) dir = transform.forward;
            dir.Normalize();
            float r = tw.range;
            // corazón grande al frente + abanico de corazones por delante de la torre
            FX.Slide("heartbig", () => FX.Heart(new Color32(255, 90, 160, 255), new Color32(255, 255, 255, 255)),
                from, from + dir * 0.4f, 0.45f, 2.6f);
            FX.Burst(from, PinkCols, 14, 1.6f, 0.07f, 0.5f, -1f, true);
            // Seven hearts fanned 11 degrees apart, from -33 to +33.
            for (int i = -3; i <= 3; i++)
            {
                Vector3 d = Quaternion.Euler(0, i * 11f, 0) * dir;
                FX.Slide("heart", () => FX.Heart(new Color32(255, 90, 160, 255), new Color32(255, 255, 255, 255)),
                    from, from + d * r + Vector3.down * 0.3f, 0.50f, 1.3f);
            }
            FX.Sphere(from, 0.2f, 0.9f, new Color(1f, 0.45f, 0.7f, 0.35f), 0.5f);
            SFXManager.instance.PlaySound(Sound.BossDamage, transform.position);
            // Hits land 0.25 s after the visuals start.
            yield return new WaitForSeconds(0.25f);
            int n = 0;
            if (!string.IsNullOrEmpty(Shot.Dir)) Plugin.Log.LogInfo("SHOT mellow: en rango=" + Around(transform.position, r).Length);
            // Candidates come nearest first, so the 10-enemy cap keeps the closest ones.
            foreach (Collider c in Around(transform.position, r).OrderBy(c => (c.transform.position - transform.position).sqrMagnitude))
            {
                if (c == null || n >= 10) continue;
                Vector3 to = c.transform.position - transform.position;
                to.y = 0;
                // A dot below 0.64 rejects enemies more than about 50 degrees off the facing (cos
                // 50° ≈ 0.643); enemies almost on the tower skip the test.
                if (to.sqrMagnitude > 0.01f && Vector3.Dot(to.normalized, dir) < 0.64f) continue;
                n++;
                Hit(c.gameObject);
                // Bosses take the damage but get only a pink burst instead of stone.
                if (IsBoss(c.gameObject))
                    FX.Burst(Mid(c.gameObject), PinkCols, 8, 1.4f, 0.07f, 0.4f, 4f, true);
                else
                    Petrify(c.gameObject, 2.5f);
            }
        }

        // flechas a hasta 5 enemigos; los petrificados reciben más daño
        private void SlaveArrow(GameObject target)
        {
            Transform muzzle = muzzleF(tw);
            // prioridad: petrificados primero, luego los más cercanos al objetivo
            List<GameObject> cadena = new List<GameObject> { target };
            // Petrified enemies sort first (key 0), then by distance to the target; the preset
            // target is not added twice.
            foreach (Collider c in Around(transform.position, tw.range)
                .OrderBy(c => !Stoned(c.gameObject) ? 1 : 0)
                .ThenBy(c => (c.transform.position - target.transform.position).sqrMagnitude))
            {
                if (cadena.Count >= 5) break;         // primero + 4 más = 5 en total
                if (!cadena.Contains(c.gameObject)) cadena.Add(c.gameObject);
            }
            FX.Burst(muzzle.position, PinkCols, 6, 1.2f, 0.06f, 0.35f, -1f, true);
            foreach (GameObject t in cadena)
            {
                GameObject a = Skins.Figure("arrow", FX.ArrowModel, null, out _);
                a.transform.localScale = Vector3.one * Skins.FigureScale;
                // Arrows fly at speed 8 with arc 0.5; stone is checked on arrival, so stone that
                // wore off mid-flight gives normal damage.
                StartCoroutine(Fly(a, muzzle.position, t, 8f, 0.5f, PinkCols, true, at =>
                {
                    // petrificado: x2.5 y más piedras
                    if (Stoned(t))
                    {
                        Hit(t, 2.5f);
                        FX.Burst(at, StoneCols, 14, 2f, 0.09f, 0.5f, 6f, false);
                    }
                    else
                    {
                        Hit(t);
                        // A normal hit has a 10% chance to petrify for 1.5 s, which also puts that
                        // enemy first in later volleys.
                        if (UnityEngine.Random.value < 0.10f) Petrify(t, 1.5f);
                        else FX.Burst(at, PinkCols, 6, 1.5f, 0.07f, 0.45f, 5f, true);
                    }
                }));
            }
            SFXManager.instance.PlaySound(Sound.ArrowShot, transform.position);
        }

        // ============================================================ Law: Room + Slash

        private void LawAttack(GameObject target)
        {
            // Room needs the 12 s cooldown and 40 mana; otherwise one instant slash on the target.
            if (Time.time >= nextSpecial && PayFlat(40))
            {
                nextSpecial = Time.time + 12f;
                Room();
            }
            else
            {
                Hit(target);
                Vector3 at = Mid(target);
                GameObject a = Skins.Figure("lawslash", () => FX.SlashArc(K("8ad8ff"), K("ffffff")), null, out _);
                a.transform.position = at;
                a.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 35f);
                a.transform.localScale = Vector3.one * 1.8f;
                // The slash figure lives 0.12 s.
                UnityEngine.Object.Destroy(a, 0.12f);
                FX.Burst(at, RoomCols, 4, 1.2f, 0.06f, 0.3f, 3f, true);
                // Slash sound on every second shot.
                if (shots % 2 == 0) SFXManager.instance.PlaySound(Sound.SwordSlash, transform.position);
            }
        }

        // Room: golpea a todos en rango y hace retroceder por el camino a los más adelantados
        private void Room()
        {
            // Every enemy collider in range takes 1.5 times damage.
            float r = tw.range;
            FX.Sphere(transform.position, r * 0.3f, r, new Color(0.45f, 0.78f, 1f, 0.28f), 1.1f);
            Effects.Ring(transform.position + Vector3.up * 0.1f, r, new Color(0.5f, 0.8f, 1f), 0.8f, 0.08f);
            // los más cercanos a la meta primero; solo 6 reciben el retroceso
            int pushed = 0;
            // Ascending distanceFromEnd puts those nearest the goal first; enemies without a
            // Pathfinder sort as 0, among them.
            foreach (Collider c in Around(transform.position, r)
                .OrderBy(c => c.GetComponent<Pathfinder>()?.distanceFromEnd ?? 0f))
            {
                Hit(c.gameObject, 1.5f);
                // Damage comes before the cap check, so only the push is limited to six; bosses
                // are damaged but never pushed.
                if (pushed >= 6 || c == null || IsBoss(c.gameObject)) continue;
                FX.Burst(Mid(c.gameObject), RoomCols, 8, 1.4f, 0.07f, 0.4f, 0f, true);
                Pathfinder p0 = c.GetComponent<Pathfinder>();
                // The old distance is kept only for the log.
                float d0 = p0 != null ? p0.distanceFromEnd : 0f;
                PushBack(c.gameObject, 3.5f);
                FX.Burst(Mid(c.gameObject), RoomCols, 8, 1.4f, 0.07f, 0.4f, 0f, true);
                if (!string.IsNullOrEmpty(Shot.Dir) && p0 != null)
                    Plugin.Log.LogInfo("SHOT ROOM " + Skins.Clean(c.name) + " distancia " + d0.ToString("0.0") + " -> " + p0.distanceFromEnd.ToString("0.0"));
                pushed++;
            }
            SFXManager.instance.PlaySound(Sound.LaserShoot, transform.position);
        }

        /// <summary>
        /// Reverse map of the waypoint graph, next to previous, rebuilt when a lookup misses.
        /// </summary>
        private static readonly Dictionary<Waypoint, Waypoint> prevMap = new Dictionary<Waypoint, Waypoint>();

        private static Waypoint Previous(Waypoint w)
        {
            Waypoint[] prev = w.GetPreviousWaypoints();
            // Uses the waypoint's own previous list when its first entry is non-null.
            if (prev != null && prev.Length > 0 && prev[0] != null) return prev[0];
            // caminos en Y: el propio juego mira los dos sentidos del mismo eslabón
            if (!prevMap.TryGetValue(w, out Waypoint p) || p == null)
            {
                // A miss clears and rebuilds the whole map from every Waypoint in the scene,
                // following both next links of each.
                prevMap.Clear();
                foreach (Waypoint n in UnityEngine.Object.FindObjectsOfType<Waypoint>())
                {
                    Waypoint a = n.GetNextWaypoint(false);
                    // Self-links are skipped, and the first waypoint found leading to a given one
                    // stays its previous.
                    if (a != null && a != n && !prevMap.ContainsKey(a)) prevMap[a] = n;
                    Waypoint b = n.GetNextWaypoint(true);
                    if (b != null && b != n && !prevMap.ContainsKey(b)) prevMap[b] = n;
                }
                prevMap.TryGetValue(w, out p);
            }
            // Null when nothing leads to w, as at the start of the path.
            return p;
        }

        // mueve el enemigo hacia atrás por el camino real la distancia indicada
        public static void PushBack(GameObject e, float dist)
        {
            Pathfinder p = e.GetComponent<Pathfinder>();
            // Enemies outside the path system are not moved.
            if (p == null || p.currentWaypoint == null) return;
            Vector3 pos = e.transform.position;
            Waypoint cur = p.currentWaypoint;
            // Walks back at most 50 waypoints, spending dist leg by leg: with 3.5 to go and the
            // previous waypoint 2 away, it lands on it with 1.5 left; if the next one back is 4
            // away, it stops 1.5 along that leg.
            for (int g = 0; g < 50 && dist > 0.0001f; g++)
            {
                Waypoint prev = Previous(cur);
                // At the start of the path it stops wherever pos has reached.
                if (prev == null) break;
                Vector3 pp = prev.transform.position;
                float seg = Vector3.Distance(pos, pp);
                if (seg >= dist)
                {
                    pos += (pp - pos).normalized * dist;
                    break;
                }
                pos = pp;
                dist -= seg;
                cur = prev;
            }
            e.transform.position = pos;
            // cur is the last waypoint passed going back, and distanceFromEnd becomes its own
            // distance plus the straight gap from pos to it.
            p.currentWaypoint = cur;
            p.distanceFromEnd = cur.distanceFromEnd + Vector3.Distance(pos, cur.transform.position);
        }

        // ============================================================ Akainu: puño a distancia con charco de lava

        private IEnumerator MagmaFist(GameObject target)
        {
            Transform muzzle = muzzleF(tw);
            GameObject fist = Skins.Figure("magmafist", FX.MagmaFistModel, null, out _);
            // 1.3 times the standard figure scale.
            fist.transform.localScale = Vector3.one * Skins.FigureScale * 1.3f;
            SFXManager.instance.PlaySound(Sound.Waterball, transform.position);
            FX.Burst(muzzle.position, SmokeCols, 6, 1f, 0.08f, 0.6f, -1f);
            Vector3 hitAt = Vector3.zero;
            bool done = false;
            // Yielding the Fly enumerator runs the flight inside this coroutine; the callback only
            // records where it landed.
            yield return Fly(fist, muzzle.position, target, 6f, 1.2f, LavaCols, true,
                at => { hitAt = at; done = true; });
            if (!done) yield break;
            // Drops the impact point to the target's ground height, or 0.3 below the aim point,
            // undoing Mid's offset, if the target is gone.
            hitAt.y = target != null ? target.transform.position.y : hitAt.y - 0.3f;
            // impacto: fogonazo + charco que quema al que pise
            foreach (Collider c in Around(hitAt, 1.2f))
                Hit(c.gameObject);
            FX.Burst(hitAt + Vector3.up * 0.15f, LavaCols, 18, 3f, 0.10f, 0.7f, 9f, true, Vector3.up * 2f);
            FX.Burst(hitAt + Vector3.up * 0.3f, SmokeCols, 10, 1.2f, 0.12f, 1.0f, -1.5f);
            SFXManager.instance.PlaySound(Sound.MortarExplode, hitAt);
            GameObject pool = Skins.Figure("lavapool", Characters.LavaPool, null, out _);
            pool.transform.position = hitAt + Vector3.up * 0.02f;
            pool.transform.localScale = new Vector3(1.6f, 1f, 1.6f);
            UnityEngine.Object.Destroy(pool, 5f);   // si la torre se va antes, esta corrutina para: que el charco no se quede
            for (float t = 0; t < 4f; t += 0.5f)                        // quema unos segundos, encogiéndose
            {
                // Eight ticks for t = 0 to 3.5, each after a 0.5 s wait, so about 4 s of burning.
                yield return new WaitForSeconds(0.5f);
                // Stops burning once the tower is destroyed.
                if (tw == null) break;
                foreach (Collider c in Around(hitAt, 0.9f))
                    Hit(c.gameObject, 0.2f);
                FX.Burst(hitAt + Vector3.up * 0.08f, LavaCols, 3, 0.6f, 0.07f, 0.5f, 3f, true, Vector3.up * 1f);
                // Shrinks to 1 - t/5: full size on the first tick, 0.3 of it on the last (t =
                // 3.5).
                pool.transform.localScale = new Vector3(1.6f, 1f, 1.6f) * (1f - t / 5f);
            }
            UnityEngine.Object.Destroy(pool);
        }

        // ============================================================ Shanks: Haoshoku + Rojo

        // Conquistador: onda de haki que golpea y aturde a todos en rango
        private void ShanksAttack(GameObject target)
        {
            // The special needs the 10 s cooldown and 50 mana; otherwise a single flying crescent.
            if (Time.time >= nextSpecial && PayFlat(50))
            {
                nextSpecial = Time.time + 10f;
                // Reaches 10% past range: range 5 gives 5.5.
                float r = tw.range * 1.1f;
                foreach (Collider c in Around(transform.position, r))
                {
                    Hit(c.gameObject, 0.6f, 1f);   // aturde a todos
                    Effects.Bolt(new List<Vector3> { transform.position + Vector3.up * 0.8f, Mid(c.gameObject) },
                        new Color(0.75f, 0.05f, 0.12f), 0.30f);  // rayo rojo hacia cada enemigo
                }
                // esfera de haoshoku que se expande
                FX.Sphere(transform.position + Vector3.up * 0.5f, 0.3f, r, new Color(0.25f, 0.02f, 0.08f, 0.45f), 0.8f);
                FX.Burst(transform.position + Vector3.up * 0.8f, HakiCols, 20, 3f, 0.09f, 0.6f, 0f, true);
                // rayos saliendo de la torre
                for (int i = 0; i < 8; i++)
                {
                    // Eight rays 45 degrees (π/4 radians) apart, out to the edge of the special's
                    // reach.
                    float a = i * Mathf.PI / 4f;
                    Effects.Bolt(new List<Vector3> { transform.position + Vector3.up * 0.8f,
                        transform.position + new Vector3(Mathf.Cos(a) * r, 0.2f, Mathf.Sin(a) * r) },
                        new Color(0.1f, 0.02f, 0.05f), 0.25f);
                }
                SFXManager.instance.PlaySound(Sound.CannonballExplode, transform.position);
            }
            else
            {
                // The crescent flies at speed 14 and damages the target on arrival.
                Transform muzzle = muzzleF(tw);
                GameObject a = Skins.Figure("crescent", () => FX.Crescent(K("e82a2a"), K("fff0f0")), null, out _);
                a.transform.localScale = Vector3.one * Skins.FigureScale;
                StartCoroutine(Fly(a, muzzle.position, target, 14f, 0f, RedCols, true, at =>
                {
                    Hit(target);
                    FX.Burst(at, RedCols, 8, 1.8f, 0.07f, 0.35f, 4f, true);
                }));
                SFXManager.instance.PlaySound(Sound.SwordSlash, transform.position);
            }
        }
    }

}
