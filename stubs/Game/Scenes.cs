// Stand-in for the host game: its prefab assets and its two scenes, MainMenu and
// GameScene, built in code with only the objects the plug-in looks up.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameScenes
{
    private static bool made;
    private static Mesh cube;
    private static GameObject towerUi, simpleUi, uniUi;
    private static readonly List<(GameObject prefab, string title)> buildables = new List<(GameObject, string)>();
    private static GameObject[] enemies, bosses, tier2;

    /// <summary>Registers the scene builders (and makes the prefab assets once).</summary>
    public static void Register()
    {
        MakeAssets();
        StandIn.AddScene("MainMenu", BuildMenu);
        StandIn.AddScene("GameScene", BuildGame);
    }

    // ---------------------------------------------------------------- helpers

    private static Material Mat(Color c, string name = null)
    {
        var m = new Material(Shader.Find("Standard")) { color = c };
        if (name != null) m.name = name;
        return m;
    }

    private static Color Shade(Color c, float k) { return new Color(c.r * k, c.g * k, c.b * k); }

    private static GameObject Node(string name, Transform parent, Vector3 pos, int layer = 0)
    {
        var g = new GameObject(name) { layer = layer };
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = pos;
        return g;
    }

    private static GameObject Part(string name, Transform parent, Vector3 pos, Vector3 scale, Color c)
    {
        GameObject g = Node(name, parent, pos, parent != null ? parent.gameObject.layer : 0);
        g.transform.localScale = scale;
        g.AddComponent<MeshFilter>().sharedMesh = cube;
        g.AddComponent<MeshRenderer>().sharedMaterial = Mat(c, name);
        return g;
    }

    private static GameObject Ui(string name, Transform parent, Vector2 pos, Vector2 size, params Type[] types)
    {
        var all = new List<Type> { typeof(RectTransform) };
        all.AddRange(types);
        var g = new GameObject(name, all.ToArray());
        var rt = (RectTransform)g.transform;
        if (parent != null) rt.SetParent(parent, false);
        rt.anchoredPosition = pos;
        rt.sizeDelta = size;
        return g;
    }

    private static Text Label(string name, Transform parent, Vector2 pos, string text)
    {
        var t = Ui(name, parent, pos, new Vector2(160, 30), typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    private static Button DemolishButton(Transform canvas, out Text label)
    {
        GameObject b = Ui("DemolishButton", canvas, new Vector2(0, -60), new Vector2(160, 30), typeof(Image), typeof(Button));
        label = Label("Text", b.transform, Vector2.zero, "Demolish");
        return b.GetComponent<Button>();
    }

    private static Transform CanvasIn(GameObject owner)
    {
        return Ui("Canvas", owner.transform, Vector2.zero, new Vector2(400, 200), typeof(Canvas)).transform;
    }

    // ---------------------------------------------------------------- prefab assets

    private static void MakeAssets()
    {
        if (made) return;
        made = true;
        using (StandIn.AssetScope())
        {
            GameObject tmp = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube = tmp.GetComponent<MeshFilter>().sharedMesh;
            UnityEngine.Object.DestroyImmediate(tmp);

            towerUi = new GameObject("TowerUI");
            Transform c = CanvasIn(towerUi);
            Text stats = Label("StatsText", c, new Vector2(0, 40), "");
            Button b = DemolishButton(c, out Text dem);
            towerUi.AddComponent<TowerUI>().Init(dem, stats, b);

            simpleUi = new GameObject("SimpleUI");
            c = CanvasIn(simpleUi);
            Text title = Label("TitleText", c, new Vector2(0, 40), "");
            simpleUi.AddComponent<SimpleUI>().Init(title, DemolishButton(c, out _));

            uniUi = new GameObject("UniversityUI");
            c = CanvasIn(uniUi);
            Text uniStats = Label("StatsText", c, new Vector2(0, 40), "");
            uniUi.AddComponent<UniversityUI>().Init(uniStats, DemolishButton(c, out _));

            GameObject bolt = Part("Bolt", null, Vector3.zero, new Vector3(0.05f, 0.05f, 0.4f), new Color(0.5f, 0.35f, 0.2f));
            GameObject ball = Part("Cannonball", null, Vector3.zero, Vector3.one * 0.2f, new Color(0.15f, 0.15f, 0.15f));

            Tower t;
            t = MakeTower("CrossbowTower", "Crossbow", new Color(0.55f, 0.4f, 0.25f), false, out GameObject tur, out Transform muz);
            t.Init(TowerType.Arrow, 100, 15, 3.5f, 90f, tur, muz, bolt, 12f, towerUi, armor: 3);
            t = MakeTower("Morter", "Mortar", new Color(0.35f, 0.35f, 0.4f), false, out tur, out muz);
            t.Init(TowerType.Mortar, 150, 20, 4f, 30f, tur, muz, ball, 6f, towerUi, blast: 1f, aimsUp: true);
            t = MakeTower("FrostTower", "Frost Tower", new Color(0.6f, 0.85f, 1f), true, out tur, out muz);
            t.Init(TowerType.Frost, 125, 6, 3f, 60f, tur, muz, bolt, 10f, towerUi, slow: 0.3f);
            t = MakeTower("FlameThrower", "Flamethrower", new Color(0.8f, 0.3f, 0.1f), true, out tur, out muz);
            t.Init(TowerType.Flame, 150, 5, 2.5f, 120f, tur, muz, bolt, 8f, towerUi, burn: 0.2f);
            t = MakeTower("PoisonSprayer", "Poison Sprayer", new Color(0.4f, 0.7f, 0.2f), true, out tur, out muz);
            t.Init(TowerType.Poison, 150, 5, 2.5f, 100f, tur, muz, bolt, 8f, towerUi, poison: 0.2f);
            t = MakeTower("Cannon", "Cannon", new Color(0.25f, 0.25f, 0.25f), false, out tur, out muz);
            t.Init(TowerType.Cannon, 175, 30, 3.5f, 40f, tur, muz, ball, 10f, towerUi, shield: 10, blast: 0.8f);
            t = MakeTower("VampireLair", "Vampire Lair", new Color(0.45f, 0.1f, 0.2f), false, out tur, out muz);
            t.Init(TowerType.Vampire, 175, 10, 3f, 60f, tur, muz, bolt, 10f, towerUi, bleed: 0.2f, hp: 5);
            t = MakeTower("Encampment", "Encampment", new Color(0.6f, 0.5f, 0.3f), false, out tur, out muz);
            t.Init(TowerType.Arrow, 200, 15, 3f, 60f, tur, muz, bolt, 10f, towerUi);
            t = MakeTower("LightningTower", "Lightning Tower", new Color(0.3f, 0.3f, 0.6f), false, out tur, out muz);
            t.Init(TowerType.Lightning, 200, 18, 3.5f, 45f, tur, muz, bolt, 30f, towerUi, shield: 5, aims: false);
            Node("Arc", muz, Vector3.zero).AddComponent<LineRenderer>().sharedMaterial = Mat(new Color(0.8f, 0.9f, 1f), "Lightning");

            MakeBuilding("Mine", "Mine", new Color(0.5f, 0.45f, 0.35f)).AddComponent<Mine>().Init(100, simpleUi);
            MakeBuilding("University", "University", new Color(0.35f, 0.35f, 0.7f)).AddComponent<University>().Init(150, uniUi);
            MakeBuilding("HauntedHouse", "Haunted House", new Color(0.3f, 0.2f, 0.35f)).AddComponent<HauntedHouse>().Init(125, simpleUi);

            enemies = new[]
            {
                MakeEnemy("Enemy", new Color(0.8f, 0.2f, 0.2f), 0.5f, 200, 0, 0, 1.5f, 3, 1),
                MakeEnemy("FastEnemy", new Color(0.9f, 0.8f, 0.2f), 0.4f, 150, 0, 0, 2f, 3, 1),
                MakeEnemy("ArmoredEnemy", new Color(0.5f, 0.5f, 0.55f), 0.55f, 200, 15, 0, 1.5f, 4, 1),
            };
            bosses = new[]
            {
                MakeEnemy("Golem", new Color(0.4f, 0.35f, 0.3f), 1f, 400, 100, 0, 1f, 50, 5),
                MakeEnemy("DarkKnight", new Color(0.15f, 0.15f, 0.2f), 0.9f, 600, 200, 100, 1.2f, 75, 5, "Sir Mordred"),
                MakeEnemy("Dragon", new Color(0.6f, 0.1f, 0.1f), 1.2f, 900, 200, 200, 1.2f, 100, 10),
                MakeEnemy("Lich", new Color(0.5f, 0.2f, 0.6f), 1f, 1200, 100, 400, 1.2f, 150, 10, "Malgath"),
                MakeEnemy("Titan", new Color(0.3f, 0.3f, 0.3f), 1.4f, 2000, 500, 500, 1f, 200, 20),
            };
            tier2 = new[] { MakeEnemy("Ogre", new Color(0.4f, 0.6f, 0.3f), 0.8f, 250, 50, 0, 1.2f, 25, 3) };
        }
    }

    // Root on the Tower layer (Tower + collider), a base, a turret with a barrel and a muzzle.
    private static Tower MakeTower(string name, string title, Color c, bool particles, out GameObject turret, out Transform muzzle)
    {
        GameObject root = Node(name, null, Vector3.zero, LayerMask.NameToLayer("Tower"));
        var col = root.AddComponent<BoxCollider>();
        col.center = new Vector3(0, 0.6f, 0);
        col.size = new Vector3(0.8f, 1.2f, 0.8f);
        Part("Base", root.transform, new Vector3(0, 0.3f, 0), new Vector3(0.8f, 0.6f, 0.8f), c);
        turret = Node("Turret", root.transform, new Vector3(0, 0.8f, 0), root.layer);
        Part("Barrel", turret.transform, new Vector3(0, 0, 0.2f), new Vector3(0.2f, 0.2f, 0.5f), Shade(c, 0.7f));
        muzzle = Node("Muzzle", turret.transform, new Vector3(0, 0, 0.5f), root.layer).transform;
        if (particles) Node("Spray", muzzle, Vector3.zero, root.layer).AddComponent<ParticleSystem>();
        buildables.Add((root, title));
        return root.AddComponent<Tower>();
    }

    private static GameObject MakeBuilding(string name, string title, Color c)
    {
        GameObject root = Node(name, null, Vector3.zero, LayerMask.NameToLayer("Building"));
        var col = root.AddComponent<BoxCollider>();
        col.center = new Vector3(0, 0.5f, 0);
        col.size = new Vector3(0.8f, 1f, 0.8f);
        Part("Base", root.transform, new Vector3(0, 0.35f, 0), new Vector3(0.8f, 0.7f, 0.8f), c);
        Part("Roof", root.transform, new Vector3(0, 0.8f, 0), new Vector3(0.6f, 0.2f, 0.6f), Shade(c, 0.6f));
        buildables.Add((root, title));
        return root;
    }

    private static GameObject MakeEnemy(string name, Color c, float size, int hp, int armor, int shield, float speed,
        int reward, int harm, string ownName = "")
    {
        GameObject root = Node(name, null, Vector3.zero, LayerMask.NameToLayer("Enemy"));
        var col = root.AddComponent<BoxCollider>();
        col.center = new Vector3(0, size / 2f, 0);
        col.size = Vector3.one * size;
        GameObject body = Part("Body", root.transform, new Vector3(0, size / 2f, 0), Vector3.one * size, c);
        root.AddComponent<Enemy>().Init(hp, armor, shield, speed, reward, harm, body.GetComponent<MeshRenderer>(), ownName);
        root.AddComponent<Pathfinder>();
        return root;
    }

    // ---------------------------------------------------------------- scenes

    private static void MainCamera(Vector3 at)
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = at;
        cam.transform.LookAt(Vector3.zero);
    }

    private static void BuildMenu()
    {
        MainCamera(new Vector3(0, 1, -10));
        new GameObject("SFXManager", typeof(SFXManager));
        GameObject canvas = Ui("Canvas", null, Vector2.zero, new Vector2(1920, 1080), typeof(Canvas));
        GameObject menu = Ui("PlayMenu", canvas.transform, Vector2.zero, new Vector2(400, 400));
        GameObject panel = Ui("Panel", menu.transform, new Vector2(0, 20), new Vector2(300, 160), typeof(Image));
        var toggles = new Toggle[3];
        string[] names = { "MonsterModeToggle", "SplitModeToggle", "FirstPersonModeToggle" };
        string[] labels = { "Monster Mode", "Split Mode", "First Person Mode" };
        for (int i = 0; i < 3; i++)
        {
            GameObject g = Ui(names[i], panel.transform, new Vector2(0, 40 - 40 * i), new Vector2(260, 30), typeof(Toggle));
            Label("Label", g.transform, new Vector2(20, 0), labels[i]);
            toggles[i] = g.GetComponent<Toggle>();
        }
        GameObject back = Ui("BackButton", menu.transform, new Vector2(0, -100), new Vector2(160, 30), typeof(Image), typeof(Button));
        Label("Text", back.transform, Vector2.zero, "Back");
        menu.AddComponent<PlayMenu>().Init(toggles[0], toggles[1], toggles[2]);
    }

    private static void BuildGame()
    {
        MainCamera(new Vector3(8, 10, -8));
        foreach (Type t in new[] { typeof(GameManager), typeof(ResourceManager), typeof(SpawnManager), typeof(CardManager),
            typeof(TowerUnlockManager), typeof(BuildingManager), typeof(PauseMenu), typeof(OptionsMenu), typeof(ObjectPool), typeof(SFXManager) })
            new GameObject(t.Name, t);

        // The path: waypoints along x = 0 from z = 10 (start) to z = -10 (end), with path tiles.
        GameObject path = Node("Path", null, Vector3.zero, LayerMask.NameToLayer("Path"));
        var wps = new List<Waypoint>();
        for (int z = 10; z >= -10; z -= 5)
            wps.Add(Node("Waypoint" + wps.Count, path.transform, new Vector3(0, 0, z)).AddComponent<Waypoint>());
        for (int i = wps.Count - 2; i >= 0; i--)
        {
            wps[i].Link(wps[i + 1]);
            wps[i].distanceFromEnd = wps[i + 1].distanceFromEnd + Vector3.Distance(wps[i].transform.position, wps[i + 1].transform.position);
        }
        for (int z = -10; z <= 10; z++)
            Part("PathTile", path.transform, new Vector3(0, -0.1f, z), new Vector3(1, 0.2f, 1), new Color(0.6f, 0.5f, 0.35f));

        // Grass: one cell per integer (x, z) beside the path, its top at y = 0.
        GameObject grass = Node("Grass", null, Vector3.zero, LayerMask.NameToLayer("Grass"));
        for (int x = -5; x <= 5; x++)
            for (int z = -5; z <= 5; z++)
            {
                if (x == 0) continue;
                var box = Node("GrassTile", grass.transform, new Vector3(x, 0, z), grass.layer).AddComponent<BoxCollider>();
                box.center = new Vector3(0, -0.1f, 0);
                box.size = new Vector3(1, 0.2f, 1);
            }

        GameObject spawn = Node("TileSpawnLocation", null, new Vector3(0, 0, 11));
        spawn.AddComponent<TileSpawnLocation>();
        SpawnManager.instance.tileSpawnUis.Add(spawn);
        SpawnManager.instance.Init(enemies, bosses, tier2, wps[0]);

        // The build menu: a slot per building; only the crossbow is open, the rest wait for a card.
        GameObject menu = Ui("Build Menu", null, Vector2.zero, new Vector2(1920, 1080), typeof(Canvas));
        for (int i = 0; i < buildables.Count; i++)
        {
            (GameObject prefab, string title) = buildables[i];
            GameObject slot = Ui(prefab.name, menu.transform, new Vector2(-330 + 60 * i, -480), new Vector2(56, 56));
            GameObject button = Ui("Button", slot.transform, Vector2.zero, new Vector2(56, 56), typeof(Image), typeof(Button));
            Ui("Icon", button.transform, new Vector2(0, 6), new Vector2(40, 40), typeof(Image));
            Text price = Label("Price", button.transform, new Vector2(0, -22), "");
            button.AddComponent<BuildButtonUI>().Init(prefab, price);
            if (i == 0) continue;
            slot.SetActive(false);
            var card = Node("Card " + title, CardManager.instance.transform, Vector3.zero).AddComponent<UnlockTowerCard>();
            card.title = title;
            card.description = "Unlocks the " + title + ".";
            card.towerSlot = slot;
            card.isTower = prefab.GetComponent<Tower>() != null;
            CardManager.instance.Add(card);
        }
    }
}
