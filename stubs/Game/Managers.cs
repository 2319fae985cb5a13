// Stand-in for the host game: the scene's managers (health, gold and mana, waves,
// cards, unlocks, building, pause, options, pop-up texts, sound). Plain real bodies, no audio.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public int health = 20;
    private void Awake() { instance = this; }
}

public class ResourceManager : MonoBehaviour
{
    public static ResourceManager instance;
    public int gold = 300;
    public int mana;
    private void Awake() { instance = this; }

    public bool CheckMana(int amount) { return mana >= amount; }
    public void SpendMana(int amount) { mana -= amount; }
    public void AddMana(int amount) { mana += amount; }
}

public class SpawnManager : MonoBehaviour
{
    public static SpawnManager instance;
    public bool combat;
    public int level;
    public List<GameObject> tileSpawnUis = new List<GameObject>();

    [SerializeField] private GameObject level15Boss, level25Boss, level35Boss, level45Boss, endlessBoss;
    [SerializeField] private GameObject[] tier2Bosses, tier3Bosses, tier4Bosses;
    [SerializeField] private GameObject[] enemies;
    [SerializeField] private Waypoint start;

    private readonly List<GameObject> alive = new List<GameObject>();
    private bool spawning;

    private void Awake() { instance = this; }

    internal void Init(GameObject[] normal, GameObject[] bosses, GameObject[] tier2, Waypoint first)
    {
        enemies = normal; start = first; tier2Bosses = tier2;
        level15Boss = bosses[0]; level25Boss = bosses[1]; level35Boss = bosses[2]; level45Boss = bosses[3]; endlessBoss = bosses[4];
        tier3Bosses = new GameObject[0]; tier4Bosses = new GameObject[0];
    }

    // Starts the next wave: 3 + level enemies, 0.8 s apart, and the level's boss.
    public void StartWave()
    {
        if (combat) return;
        combat = true;
        level++;
        StartCoroutine(Spawn());
    }

    private IEnumerator Spawn()
    {
        spawning = true;
        int count = 3 + level;
        for (int i = 0; i < count; i++)
        {
            SpawnEnemy(enemies[i % enemies.Length]);
            yield return new WaitForSeconds(0.8f);
        }
        GameObject boss = level == 15 ? level15Boss : level == 25 ? level25Boss : level == 35 ? level35Boss
            : level == 45 ? level45Boss : level > 50 && level % 10 == 5 ? endlessBoss : null;
        if (boss != null) SpawnEnemy(boss);
        spawning = false;
    }

    private void SpawnEnemy(GameObject prefab)
    {
        GameObject e = Instantiate(prefab, start.transform.position, Quaternion.identity);
        Pathfinder p = e.GetComponent<Pathfinder>();
        p.currentWaypoint = start.GetNextWaypoint(false) ?? start;
        p.distanceFromEnd = start.distanceFromEnd;
        alive.Add(e);
    }

    private void Update()
    {
        if (!combat || spawning) return;
        alive.RemoveAll(e => e == null || e.GetComponent<Enemy>().Dead);
        if (alive.Count > 0) return;
        combat = false;
        foreach (Mine m in FindObjectsOfType<Mine>()) m.WaveEnded();
        foreach (University u in FindObjectsOfType<University>()) u.WaveEnded();
        if (CardManager.instance != null) CardManager.instance.DrawCards();
    }
}

public class CardManager : MonoBehaviour
{
    public static CardManager instance;
    public bool drawingCards;
    [SerializeField] private List<UpgradeCard> availableCards = new List<UpgradeCard>();
    private readonly List<UpgradeCard> drawn = new List<UpgradeCard>();

    private void Awake() { instance = this; }
    internal void Add(UpgradeCard card) { availableCards.Add(card); }

    // Draws up to three different cards from the deck.
    public void DrawCards()
    {
        drawn.Clear();
        var pool = new List<UpgradeCard>(availableCards);
        while (drawn.Count < 3 && pool.Count > 0)
        {
            int i = Random.Range(0, pool.Count);
            drawn.Add(pool[i]);
            pool.RemoveAt(i);
        }
        drawingCards = drawn.Count > 0;
    }

    public void ActivateCard(int i)
    {
        if (!drawingCards || i < 0 || i >= drawn.Count) return;
        UpgradeCard card = drawn[i];
        card.Upgrade();
        foreach (UpgradeCard u in card.unlocks) if (u != null && !availableCards.Contains(u)) availableCards.Add(u);
        availableCards.Remove(card);
        drawn.Clear();
        drawingCards = false;
    }
}

public class TowerUnlockManager : MonoBehaviour
{
    public static TowerUnlockManager instance;
    private void Awake() { instance = this; }

    public void UnlockTower(GameObject slot, bool isTower)
    {
        slot.SetActive(true);
    }
}

public class BuildingManager : MonoBehaviour
{
    public static BuildingManager instance;
    [SerializeField] private LayerMask buildableMask;
    private void Awake() { instance = this; buildableMask = 1 << LayerMask.NameToLayer("Grass"); }
}

public class PauseMenu : MonoBehaviour
{
    public static PauseMenu instance;
    public bool paused;
    private void Awake() { instance = this; }
    public void UnPause() { paused = false; Time.timeScale = 1f; }
}

public class OptionsMenu : MonoBehaviour
{
    public static OptionsMenu instance;
    public bool showConditionText = true;
    private void Awake() { instance = this; }
}

public class ObjectPool : MonoBehaviour
{
    public enum ObjectType { TextPopup }
    public static ObjectPool instance;
    private void Awake() { instance = this; }

    public GameObject SpawnObject(ObjectType type, Vector3 position, Quaternion rotation)
    {
        var go = new GameObject(type.ToString());
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.AddComponent<DamageNumber>();
        return go;
    }
}

// A floating text that lasts its hold time.
public class DamageNumber : MonoBehaviour
{
    public string text, colorName;
    public float size = 1f;
    private float holdTime = 1f, shown;

    public void SetText(string t, string color, float s) { text = t; colorName = color; size = s; }
    public void SetHoldTime(float t) { holdTime = t; }

    private void Update()
    {
        shown += Time.deltaTime;
        transform.position += Vector3.up * Time.deltaTime;
        if (shown >= holdTime) Destroy(gameObject);
    }
}

public class SFXManager : MonoBehaviour
{
    public static SFXManager instance;
    private void Awake() { instance = this; }
    public void ButtonClick() { }
    public void PlaySound(Sound sound, Vector3 at) { }
}

public class TileSpawnLocation : MonoBehaviour
{
    public void SpawnTile() { SpawnManager.instance.StartWave(); }
}
