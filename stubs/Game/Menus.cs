// Stand-in for the host game: the panels of towers and buildings, the build
// buttons, the upgrade cards and the main menu's play panel. Only what the plug-in uses.
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Panels
{
    // Closes every open tower or building panel.
    public static void CloseAll()
    {
        foreach (TowerUI u in Object.FindObjectsOfType<TowerUI>()) u.CloseUI();
        foreach (SimpleUI u in Object.FindObjectsOfType<SimpleUI>()) u.CloseUI();
        foreach (UniversityUI u in Object.FindObjectsOfType<UniversityUI>()) u.CloseUI();
    }

    // Build price of a tower or building.
    public static int Cost(GameObject g)
    {
        if (g == null) return 0;
        Tower t = g.GetComponent<Tower>();
        if (t != null) return t.cost;
        Mine m = g.GetComponent<Mine>();
        if (m != null) return m.cost;
        University u = g.GetComponent<University>();
        if (u != null) return u.cost;
        HauntedHouse h = g.GetComponent<HauntedHouse>();
        return h != null ? h.cost : 0;
    }

    // Sells a building for half its price.
    public static void Demolish(GameObject g)
    {
        if (g == null) return;
        ResourceManager.instance.gold += Cost(g) / 2;
        Object.Destroy(g);
    }
}

public class TowerUI : MonoBehaviour
{
    [SerializeField] private Text demolishText, statsText;
    [SerializeField] private Button demolishButton;
    private Tower myTower;

    internal void Init(Text demolish, Text stats, Button button) { demolishText = demolish; statsText = stats; demolishButton = button; }

    private void Awake() { if (demolishButton != null) demolishButton.onClick.AddListener(Demolish); }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetStats(Tower _myTower)
    {
        myTower = _myTower;
        statsText.text = _myTower.towerType + "\nDamage " + _myTower.damage + "\nRange " + _myTower.range + "\nRPM " + _myTower.rpm;
        demolishText.text = "Demolish: " + _myTower.cost / 2 + "g";
    }

    public void Demolish()
    {
        if (myTower != null) myTower.Demolish();
        CloseUI();
    }

    public void CloseUI() { Destroy(gameObject); }
}

public class SimpleUI : MonoBehaviour
{
    [SerializeField] private Text titleText;
    [SerializeField] private Button demolishButton;
    private GameObject target;

    internal void Init(Text title, Button button) { titleText = title; demolishButton = button; }

    private void Awake() { if (demolishButton != null) demolishButton.onClick.AddListener(Demolish); }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetDemolishable(GameObject obj)
    {
        target = obj;
        titleText.text = obj.name.Replace("(Clone)", "") + " - Demolish: " + Panels.Cost(obj) / 2 + "g";
    }

    public void Demolish() { Panels.Demolish(target); CloseUI(); }
    public void CloseUI() { Destroy(gameObject); }
}

public class UniversityUI : MonoBehaviour
{
    [SerializeField] private Text statsText;
    [SerializeField] private Button demolishButton;
    private University uni;

    internal void Init(Text stats, Button button) { statsText = stats; demolishButton = button; }

    private void Awake() { if (demolishButton != null) demolishButton.onClick.AddListener(Demolish); }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetStats(University myUni)
    {
        uni = myUni;
        statsText.text = "Mana per wave: " + myUni.manaPerWave + "\nDemolish: " + myUni.cost / 2 + "g";
    }

    public void Demolish() { if (uni != null) Panels.Demolish(uni.gameObject); CloseUI(); }
    public void CloseUI() { Destroy(gameObject); }
}

// A slot's build button: the prefab it builds and its price label.
public class BuildButtonUI : MonoBehaviour
{
    [SerializeField] private GameObject tower;
    [SerializeField] private Text priceText;

    internal void Init(GameObject prefab, Text price) { tower = prefab; priceText = price; Start(); }

    private void Start() { if (priceText != null) priceText.text = Panels.Cost(tower) + "g"; }
}

public class UpgradeCard : MonoBehaviour
{
    public string title = "", description = "";
    public Sprite image;
    public List<UpgradeCard> unlocks = new List<UpgradeCard>();

    public virtual void Upgrade() { }
}

public class UnlockTowerCard : UpgradeCard
{
    public GameObject towerSlot;
    public bool isTower;

    public override void Upgrade()
    {
        base.Upgrade();
        TowerUnlockManager.instance.UnlockTower(towerSlot, isTower);
    }
}

public class PlayMenu : MonoBehaviour
{
    [SerializeField] private Toggle monsterModeToggle, splitModeToggle, firstPersonModeToggle;

    internal void Init(Toggle monster, Toggle split, Toggle firstPerson)
    {
        monsterModeToggle = monster; splitModeToggle = split; firstPersonModeToggle = firstPerson;
    }

    // Restores the saved modes and keeps them saved.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        Keep(monsterModeToggle, "MonsterMode");
        Keep(splitModeToggle, "SplitMode");
        Keep(firstPersonModeToggle, "FirstPersonMode");
    }

    private static void Keep(Toggle t, string key)
    {
        if (t == null) return;
        t.isOn = PlayerPrefs.GetInt(key, 0) == 1;
        t.onValueChanged.AddListener(on => PlayerPrefs.SetInt(key, on ? 1 : 0));
    }

    public void StartGame(int mode)
    {
        SceneManager.LoadScene("GameScene");
    }
}
