// Stand-in for the host game: towers, their stats, targeting and shots, and the
// plain buildings (Mine, University, HauntedHouse). Only what the plug-in reads, calls or patches.
using System.Runtime.CompilerServices;
using UnityEngine;

public enum TowerType { Arrow, Mortar, Frost, Flame, Poison, Cannon, Vampire, Lightning }

public enum TargetMode { First, Nearest }

public enum Sound { ArrowShot, CannonballExplode, SwordSlash, MissileExplode, LaserShoot, BossDamage, Waterball, MortarExplode }

public interface IDamageable
{
    void TakeDamage(TowerType type, int damage, int healthDamage, int armorDamage, int shieldDamage, float slowPercent,
        float bleedPercent, float burnPercent, float poisonPercent, float critChance, float stunChance);
}

public interface IBuildable
{
    void SetStats();
}

public class Tower : MonoBehaviour, IBuildable
{
    public TowerType towerType;
    public TargetMode targetMode;
    public int cost = 100;
    public float rpm;
    public int damage, healthDamage, armorDamage, shieldDamage;
    public float range;
    public float slowPercent, bleedPercent, burnPercent, poisonPercent, critChance, stunChance;
    public bool consumesMana;
    public float manaConsumptionRate;
    public float finalManaConsumption;

    [SerializeField] private int baseDamage, baseHealthDamage, baseArmorDamage, baseShieldDamage;
    [SerializeField] private float baseRange, baseRPM;
    [SerializeField] private float baseSlowPercentage, baseBleedPercentage, baseBurnPercentage, basePoisonPercentage;
    [SerializeField] private float baseBlastRadius, projectileSpeed;
    [SerializeField] private GameObject turret;
    [SerializeField] private Transform muzzle;
    [SerializeField] private LayerMask enemyLayerMask;
    [SerializeField] private GameObject projectile;
    [SerializeField] private bool towerVerticalyAims;
    [SerializeField] private bool turretAims = true;
    [SerializeField] private GameObject towerUI;

    private GameObject currentTarget;
    private bool hadTarget;
    private float nextScan, reload;

    // Used by the scene builder to make the prefab assets.
    internal void Init(TowerType type, int price, int dmg, float rng, float speed, GameObject head, Transform tip,
        GameObject shot, float shotSpeed, GameObject ui, int hp = 0, int armor = 0, int shield = 0, float slow = 0f,
        float bleed = 0f, float burn = 0f, float poison = 0f, float blast = 0f, bool aimsUp = false, bool aims = true)
    {
        towerType = type; cost = price; baseDamage = dmg; baseRange = rng; baseRPM = speed;
        turret = head; muzzle = tip; projectile = shot; projectileSpeed = shotSpeed; towerUI = ui;
        baseHealthDamage = hp; baseArmorDamage = armor; baseShieldDamage = shield;
        baseSlowPercentage = slow; baseBleedPercentage = bleed; baseBurnPercentage = burn; basePoisonPercentage = poison;
        baseBlastRadius = blast; towerVerticalyAims = aimsUp; turretAims = aims;
        enemyLayerMask = 1 << LayerMask.NameToLayer("Enemy");
        manaConsumptionRate = 0.5f;
        SetStats();
    }

    public void SetStats()
    {
        damage = baseDamage;
        healthDamage = baseHealthDamage;
        armorDamage = baseArmorDamage;
        shieldDamage = baseShieldDamage;
        range = baseRange;
        rpm = baseRPM;
        slowPercent = baseSlowPercentage;
        bleedPercent = baseBleedPercentage;
        burnPercent = baseBurnPercentage;
        poisonPercent = basePoisonPercentage;
        finalManaConsumption = manaConsumptionRate;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        SetStats();
    }

    private bool InRange(GameObject target)
    {
        Collider c = target.GetComponent<Collider>();
        Vector3 p = c != null ? c.bounds.ClosestPoint(transform.position) : target.transform.position;
        return (p - transform.position).sqrMagnitude <= range * range;
    }

    private GameObject FindTarget()
    {
        GameObject best = null;
        float bestScore = float.MaxValue;
        foreach (Collider c in Physics.OverlapSphere(transform.position, range, enemyLayerMask, QueryTriggerInteraction.Collide))
        {
            float score;
            if (targetMode == TargetMode.First)
            {
                Pathfinder p = c.GetComponent<Pathfinder>();
                score = p != null ? p.distanceFromEnd : float.MaxValue - 1f;
            }
            else score = (c.transform.position - transform.position).sqrMagnitude;
            if (score < bestScore) { bestScore = score; best = c.gameObject; }
        }
        return best;
    }

    private void Update()
    {
        bool lost = currentTarget != null ? !InRange(currentTarget) : hadTarget;
        if (lost || Time.time >= nextScan)
        {
            currentTarget = FindTarget();
            nextScan = Time.time + 0.2f;
        }
        hadTarget = currentTarget != null;
        if (reload > 0f) reload -= Time.deltaTime;
        if (currentTarget == null) return;
        if (turret != null && turretAims)
        {
            Vector3 d = currentTarget.transform.position - turret.transform.position;
            if (!towerVerticalyAims) d.y = 0f;
            if (d.sqrMagnitude > 0.0001f) turret.transform.rotation = Quaternion.LookRotation(d);
        }
        if (reload <= 0f && rpm > 0f)
        {
            reload += 60f / rpm;
            Fire();
        }
    }

    // One shot at the current target (with splash when the tower has a blast radius).
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Fire()
    {
        if (currentTarget == null) return;
        if (consumesMana)
        {
            int mana = (int)(damage * finalManaConsumption);
            if (!ResourceManager.instance.CheckMana(mana)) return;
            ResourceManager.instance.SpendMana(mana);
        }
        Vector3 at = currentTarget.transform.position;
        Hit(currentTarget);
        if (baseBlastRadius > 0f)
            foreach (Collider c in Physics.OverlapSphere(at, baseBlastRadius, enemyLayerMask, QueryTriggerInteraction.Collide))
                if (c.gameObject != currentTarget) Hit(c.gameObject);
    }

    private void Hit(GameObject target)
    {
        IDamageable d = target != null ? target.GetComponent<IDamageable>() : null;
        if (d != null)
            d.TakeDamage(towerType, damage, healthDamage, armorDamage, shieldDamage, slowPercent, bleedPercent,
                burnPercent, poisonPercent, critChance, stunChance);
    }

    public void SpawnUI()
    {
        Panels.CloseAll();
        Instantiate(towerUI).GetComponent<TowerUI>().SetStats(this);
    }

    public void Demolish()
    {
        ResourceManager.instance.gold += cost / 2;
        Destroy(gameObject);
    }
}

// The three buildings: each opens its panel and does its plain work at the end of a wave.
public class Mine : MonoBehaviour, IBuildable
{
    public int cost = 100;
    public int goldPerWave;
    [SerializeField] private int baseGold = 15;
    [SerializeField] private GameObject ui;

    internal void Init(int price, GameObject panel) { cost = price; ui = panel; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start() { SetStats(); }
    public void SetStats() { goldPerWave = baseGold; }
    public void WaveEnded() { ResourceManager.instance.gold += goldPerWave; }

    public void SpawnUI()
    {
        Panels.CloseAll();
        Instantiate(ui).GetComponent<SimpleUI>().SetDemolishable(gameObject);
    }
}

public class University : MonoBehaviour, IBuildable
{
    public int cost = 150;
    public int manaPerWave;
    [SerializeField] private int baseMana = 20;
    [SerializeField] private GameObject ui;

    internal void Init(int price, GameObject panel) { cost = price; ui = panel; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start() { SetStats(); }
    public void SetStats() { manaPerWave = baseMana; }
    public void WaveEnded() { ResourceManager.instance.AddMana(manaPerWave); }

    public void SpawnUI()
    {
        Panels.CloseAll();
        Instantiate(ui).GetComponent<UniversityUI>().SetStats(this);
    }
}

public class HauntedHouse : MonoBehaviour, IBuildable
{
    public int cost = 125;
    [SerializeField] private GameObject ui;

    internal void Init(int price, GameObject panel) { cost = price; ui = panel; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start() { SetStats(); }
    public void SetStats() { }

    public void SpawnUI()
    {
        Panels.CloseAll();
        Instantiate(ui).GetComponent<SimpleUI>().SetDemolishable(gameObject);
    }
}
