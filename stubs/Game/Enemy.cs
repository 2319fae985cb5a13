// Stand-in for the host game: enemies, the way they walk the path, and waypoints.
// Only what the plug-in reads, calls or patches, with plain real bodies.
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0108
public class Enemy : MonoBehaviour, IDamageable
{
    public int health = 40, armor, shield;
    public float speed = 1.5f;
    public float freezeTime;
    public Renderer renderer;
    public int goldReward = 3;
    public int damageToPlayer = 1;
    // Empty for ordinary enemies, the enemy's own name for named ones (hides Object.name).
    [SerializeField] private string name = "";

    private float slow, slowTime;
    private bool dead;

    internal void Init(int hp, int arm, int shd, float spd, int reward, int harm, Renderer body, string ownName = "")
    {
        health = hp; armor = arm; shield = shd; speed = spd; goldReward = reward; damageToPlayer = harm;
        renderer = body; name = ownName;
    }

    // Speed after slowing; 0 while frozen.
    public float CurrentSpeed { get { return freezeTime > 0f ? 0f : speed * (1f - slow); } }
    public bool Dead { get { return dead; } }

    public void TakeDamage(TowerType type, int damage, int healthDamage, int armorDamage, int shieldDamage, float slowPercent,
        float bleedPercent, float burnPercent, float poisonPercent, float critChance, float stunChance)
    {
        if (dead) return;
        if (critChance > 0f && Random.value < critChance) damage *= 2;
        if (stunChance > 0f && Random.value < stunChance) freezeTime = Mathf.Max(freezeTime, 1f);
        if (slowPercent > 0f) { slow = Mathf.Max(slow, Mathf.Clamp01(slowPercent)); slowTime = 2f; }
        if (shield > 0) shield = Mathf.Max(0, shield - (damage + shieldDamage));
        else if (armor > 0) armor = Mathf.Max(0, armor - (damage + armorDamage));
        else health -= damage + healthDamage;
        if (health <= 0) Die();
    }

    private void Die()
    {
        dead = true;
        ResourceManager.instance.gold += goldReward;
        Destroy(gameObject);
    }

    private void Update()
    {
        if (freezeTime > 0f) freezeTime = Mathf.Max(0f, freezeTime - Time.deltaTime);
        if (slowTime > 0f && (slowTime -= Time.deltaTime) <= 0f) slow = 0f;
    }
}
#pragma warning restore CS0108

public class Pathfinder : MonoBehaviour
{
    public Waypoint currentWaypoint;
    public float distanceFromEnd;
    private Enemy enemy;

    private void Awake() { enemy = GetComponent<Enemy>(); }

    private void Update()
    {
        if (currentWaypoint == null) return;
        float step = enemy != null ? enemy.CurrentSpeed * Time.deltaTime : 0f;
        if (step > 0f) Advance(step);
        if (currentWaypoint != null)
            distanceFromEnd = currentWaypoint.distanceFromEnd + Vector3.Distance(transform.position, currentWaypoint.transform.position);
    }

    // Walks d along the path; past the last waypoint the enemy reaches the end.
    private void Advance(float d)
    {
        while (d > 0f && currentWaypoint != null)
        {
            Vector3 to = currentWaypoint.transform.position - transform.position;
            float left = to.magnitude;
            if (left > d)
            {
                transform.position += to / left * d;
                Vector3 flat = new Vector3(to.x, 0f, to.z);
                if (flat.sqrMagnitude > 0.0001f) transform.rotation = Quaternion.LookRotation(flat);
                return;
            }
            transform.position = currentWaypoint.transform.position;
            d -= left;
            Waypoint next = currentWaypoint.GetNextWaypoint(false);
            if (next == null) { ReachEnd(); return; }
            currentWaypoint = next;
        }
    }

    private void ReachEnd()
    {
        distanceFromEnd = 0f;
        currentWaypoint = null;
        GameManager.instance.health -= enemy != null ? enemy.damageToPlayer : 1;
        Destroy(gameObject);
    }

    // Moves the enemy d forward along the path at once.
    public void Teleport(float d)
    {
        Advance(d);
        if (currentWaypoint != null)
            distanceFromEnd = currentWaypoint.distanceFromEnd + Vector3.Distance(transform.position, currentWaypoint.transform.position);
    }
}

public class Waypoint : MonoBehaviour
{
    public float distanceFromEnd;
    [SerializeField] private Waypoint nextWaypoint, altNextWaypoint;
    [SerializeField] private List<Waypoint> previousWaypoints = new List<Waypoint>();

    // Joins this waypoint to the next one on the path.
    internal void Link(Waypoint next)
    {
        nextWaypoint = next;
        if (next != null) next.previousWaypoints.Add(this);
    }

    public Waypoint GetNextWaypoint(bool alt)
    {
        return alt && altNextWaypoint != null ? altNextWaypoint : nextWaypoint;
    }

    public Waypoint[] GetPreviousWaypoints() { return previousWaypoints.ToArray(); }
}
