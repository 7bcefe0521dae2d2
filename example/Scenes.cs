// Builds what the game's scenes hold, in the engine stand-in, for the example and the tests: the
// persistent controllers and the battle scene ("GameScene"). Art and sound are blank placeholders;
// inspector values are plain ones that let a battle run.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Each name is registered in Setup; only GameScene's loader builds a battle.
    /// </summary>
    public static readonly string[] SceneNames = { "Menu", "Intro", "Map", "Laboratory", "Roulette", "GameScene" };
    /// <summary>
    /// Resolved next to the running assembly; Controllers reads it line by line, one save slot per
    /// line.
    /// </summary>
    public static string DefaultsFile { get { return Path.Combine(AppContext.BaseDirectory, "SaveDefaults.gd"); } }
    /// <summary>The battle built last.</summary>
    public static Battle Battle;

    /// <summary>Starts a fresh engine: screen, save folder, registered scenes (only GameScene has content).</summary>
    public static void Setup(string saveFolder, int level)
    {
        Host.Clear();
        Host.SetScreen(1280, 720);
        // CreateDirectory leaves an existing folder and its files in place, so a folder passed
        // again keeps its saves.
        Directory.CreateDirectory(saveFolder);
        Host.PersistentDataPath = saveFolder;
        // The seed is the same fixed 1 for every Setup.
        Host.Seed(1);
        foreach (string name in SceneNames)
        {
            // The lambdas capture level. Every scene's loader runs Controllers, so whichever scene
            // loads first makes the persistent objects; GameScene's loader then builds the battle
            // and keeps it in Battle.
            if (name == "GameScene") Host.RegisterScene(name, () => { Controllers(level); Battle = BuildBattle(); });
            else Host.RegisterScene(name, () => Controllers(level));
        }
    }

    // ---- small building helpers ----
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        // The parent is set before the position so that x and y are local to the parent, or world
        // values when there is none.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        // Deactivation comes last, after tag, parent and position are all set.
        go.SetActive(active);
        return go;
    }
    public static TextMesh Text(string name, Transform parent, float x = 0, float y = 0)
    {
        return Obj(name, parent, x, y).AddComponent<TextMesh>();
    }
    public static T Prefab<T>(T o) where T : UnityEngine.Object { return Host.MakePrefab(o); }
    public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }
    /// <summary>
    /// Names run clip0 up to clip(count-1); Clips(2) gives clip0 and clip1.
    /// </summary>
    public static AudioClip[] Clips(int count) { AudioClip[] c = new AudioClip[count]; for (int i = 0; i < count; i++) c[i] = Clip("clip" + i); return c; }
    public static BoxCollider2D Box(GameObject go, float w, float h)
    {
        BoxCollider2D b = go.AddComponent<BoxCollider2D>();
        // Replaces the collider's default 1 by 1 size.
        b.size = new Vector2(w, h);
        return b;
    }
    /// <summary>A fading message prefab (a TextMesh), as the scripts instantiate for errors.</summary>
    public static GameObject Message(string text)
    {
        GameObject go = Obj(text);
        go.AddComponent<TextMesh>().text = text;
        // The object is first made in the scene, then handed to Prefab, whose result is returned.
        return Prefab(go);
    }
    public static LanguageController Lang(GameObject go, params string[] english)
    {
        LanguageController lc = go.AddComponent<LanguageController>();
        // Both languages get the same English strings, and dontChagne is set true.
        lc.EngishText = english;
        lc.RusianText = english;
        lc.dontChagne = true;
        return lc;
    }

    /// <summary>The scene's camera, tagged MainCamera, looking at the origin.</summary>
    public static Camera MainCamera()
    {
        // The MainCamera tag is what Camera.main searches for; z of -10 keeps the camera behind
        // the scene at z 0.
        GameObject cam = Obj("Main Camera", tag: "MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        return cam.AddComponent<Camera>();
    }

    // ---- the persistent controllers ----
    /// <summary>Makes each persistent controller whose tag is missing, as the first scene holds them.</summary>
    public static void Controllers(int level)
    {
        // Each block first looks up its tag, so running Controllers on every scene load makes each
        // controller only once and later scenes reuse it.
        if (GameObject.FindGameObjectWithTag("GlobalSave") == null)
        {
            // ReadAllLines throws when the defaults file is missing.
            string[] defaults = File.ReadAllLines(DefaultsFile);
            GlobalSave prefab = Prefab(Obj("GlobalSavePrefab")).AddComponent<GlobalSave>();
            // The prefab and the live GlobalSave each get their own clone, so changing one
            // whatToSave leaves the other and the defaults untouched; each saves array has the
            // same length with null entries.
            prefab.whatToSave = (string[])defaults.Clone();
            prefab.saves = new string[defaults.Length];
            GlobalSave gs = Obj("GlobalSave", tag: "GlobalSave").AddComponent<GlobalSave>();
            gs.whatToSave = (string[])defaults.Clone();
            gs.saves = new string[defaults.Length];
            gs.myPrefab = prefab;
        }
        if (GameObject.FindGameObjectWithTag("levelEditor") == null)
        {
            LevelsEditor le = Obj("LevelsEditor", tag: "levelEditor").AddComponent<LevelsEditor>();
            le.languages = new[] { "Eng", "Rus" };
            // CurrentLevel and maxLevel both start at the level given to Setup.
            le.CurrentLevel = level;
            le.maxLevel = level;
        }
        if (GameObject.FindGameObjectWithTag("OptinosController") == null)
        {
            OptionsControlller oc = Obj("Options", tag: "OptinosController").AddComponent<OptionsControlller>();
            oc.SoundsEnable = true;
            oc.SwipeCtrlChanged = true;
            oc.WeatherSimulateEn = true;
            oc.camMoveSpeed1 = 0.5f;
            oc.camMoveSpeed2 = 0.5f;
        }
        if (GameObject.FindGameObjectWithTag("SoundsInGame") == null)
        {
            GameObject go = Obj("GameSounds", tag: "SoundsInGame");
            go.AddComponent<AudioSource>();
            GameSounds s = go.AddComponent<GameSounds>();
            s.ASSSvol = 1f;
            s.standatButon = Clips(2);
        }
        if (GameObject.FindGameObjectWithTag("MusicInGame") == null)
        {
            GameObject go = Obj("Music", tag: "MusicInGame");
            go.AddComponent<AudioSource>();
            MusicInGame m = go.AddComponent<MusicInGame>();
            m.ASvol = 1f;
            // Three tracks of 120, 90 and 100 seconds.
            m.MusicTracks = new[] { Clip("track0", 120), Clip("track1", 90), Clip("track2", 100) };
        }
        if (GameObject.FindGameObjectWithTag("Achivements") == null)
            Obj("Achievements", tag: "Achivements").AddComponent<Achieves>().ErrorMessage = Message("Sign-in error");
        if (GameObject.FindGameObjectWithTag("gav3") == null)
            Obj("Analytics", tag: "gav3").AddComponent<GoogleAnalyticsV3>();
    }

    // ---- units ----
    /// <summary>A unit prefab: container > unit (tagged, ZombieBehaviour) > BATZ, Corpse, Shadow, HP bar, points.</summary>
    public static ZombieBehaviour Unit(string name, int botType, ZombieBehaviour.botSposobnost talent, float hp, float damage,
        float speed, float range, int exp)
    {
        GameObject container = Obj(name);
        // botType 0 tags the unit Zombie, any other value Human; Program counts units by these two
        // tags.
        GameObject unit = Obj(name + "Unit", container.transform, tag: botType == 0 ? "Zombie" : "Human");
        unit.AddComponent<Animator>();
        GameObject batz = Obj("BATZ", unit.transform, tag: "BATZ");
        Box(batz, 0.6f, 1.2f);
        Obj("Anchor", batz.transform, 0, 0.8f);
        // The corpse starts inactive.
        Obj("Corpse", unit.transform, active: false).AddComponent<Animator>();
        Obj("Shadow", unit.transform).AddComponent<Animator>();
        Obj("HpBar", unit.transform, -0.5f, 1.2f).AddComponent<LineRenderer>();
        GameObject flamePos = Obj("FlamePos", unit.transform);
        GameObject shot = Obj("ShotPoint", unit.transform, 0.4f, 0.4f);
        ZombieBehaviour zb = unit.AddComponent<ZombieBehaviour>();
        zb.botType = botType;
        zb.BotTalants = talent;
        zb.MyHP = hp;
        zb.Yron = damage;
        zb.Speed = speed;
        zb.atacSpeed = 1f;
        zb.AtackMaxDistanse = range;
        zb.expForMe = exp;
        zb.BotsMaxHp = 1f;
        // Zombies and humans get different sets of four coefficients.
        zb.progresKoeficents = botType == 0 ? new[] { 10f, 2f, 0.1f, 0.1f } : new[] { 2f, 0.5f, 0f, 0.02f };
        zb.MDFlamePos = flamePos.transform;
        zb.bulletSpPoint = shot.transform;
        zb.AtackSound = Clip("hit");
        zb.myDieFlame = Prefab(Obj("DieFlame"));
        // Two empty slots.
        zb.createdEXPS = new GameObject[2];
        zb.expColected = Pickup("Experience", 2);
        zb.cristCollected = Pickup("Crystal", 1);
        // The kamikaze blast is built with damage 0.
        zb.kamikadzeExpl = new[] { Explosion("KamikazeBlast", botType, 0) };
        // Each unit gets its own shot prefab with force 8 and the unit's botType.
        zb.bullet = Projectile("Shot", 8f, botType);
        // The whole container becomes the prefab, while zb sits on its child, so callers take
        // zb.transform.parent.gameObject to reach the prefab.
        Prefab(container);
        return zb;
    }
    public static GameObject Pickup(string name, int addRang)
    {
        GameObject go = Obj(name);
        go.AddComponent<Animator>();
        ColectiongEXP c = go.AddComponent<ColectiongEXP>();
        c.addRang = addRang;
        // In Unit, experience pickups get addRang 2 and crystals 1; step is 20 for both.
        c.step = 20f;
        c.ColectAudio = Clip("collect");
        return Prefab(go);
    }
    public static GameObject Explosion(string name, int botType, float damage)
    {
        GameObject go = Obj(name);
        // A 1.5 radius blast circle.
        go.AddComponent<CircleCollider2D>().radius = 1.5f;
        Expl e = go.AddComponent<Expl>();
        e.ExplBotType = botType;
        e.ExplYron = damage;
        e.ExplSound = Clip("boom");
        e.upgrKoefs = new[] { 0.1f, 10f, 0.5f, 1f };
        return Prefab(go);
    }
    public static GameObject Projectile(string name, float force = 8f, int botType = 0)
    {
        GameObject go = Obj(name);
        Obj("ExplPos", go.transform);
        Bullet b = go.AddComponent<Bullet>();
        b.force = force;
        b.BuletBotType = botType;
        // Every projectile builds its own blast prefab named after it, for example "Shot" gives
        // "ShotBlast", with damage 30 and the projectile's botType.
        b.expl = Explosion(name + "Blast", botType, 30);
        return Prefab(go);
    }

    // ---- the battle ----
    public static Battle BuildBattle()
    {
        Battle b = new Battle();
        b.Camera = MainCamera();
        GameObject cam = b.Camera.gameObject;
        // The border names must stay unique: CameraScript's borders are found by these names
        // further down.
        Obj("Ground", y: -3f, tag: "gst");
        Obj("BorderRight", x: 15f);
        Obj("BorderLeft", x: -15f);

        // HUD under the camera
        Transform hud = Obj("HUD", cam.transform, 0, 0).transform;
        // With the camera at z -10 and the HUD at local z 9, the HUD lies at world z -1 while the
        // camera is unscaled and unrotated.
        hud.localPosition = new Vector3(0, 0, 9);
        // The six text meshes sit at y 4.5, from x -7 to x 3 in steps of 2.
        b.Money = Text("Money", hud, -7, 4.5f);
        b.Brains = Text("Brains", hud, -5, 4.5f);
        b.Experience = Text("Experience", hud, -3, 4.5f);
        b.Crystals = Text("Crystals", hud, -1, 4.5f);
        b.Clock = Text("Clock", hud, 1, 4.5f);
        b.ModeName = Text("ModeName", hud, 3, 4.5f);
        string[] subtitles = new string[29];
        // i / 5 is integer division: subtitles 0 to 4 read "Region 1", 5 to 9 "Region 2", and 25
        // to 28 "Region 6".
        for (int i = 0; i < 29; i++) subtitles[i] = "Region " + (i / 5 + 1);
        Lang(b.ModeName.gameObject, subtitles);

        GameObject gvObj = Obj("GlobalVars", tag: "GlobalVars");
        GloabalVars gv = b.Vars = gvObj.AddComponent<GloabalVars>();

        // towers
        b.PlayerTower = Tower("PlayerBase", 0, -13f, 1000f);
        // Player base at x -13 (type 0) and enemy tower at x 13 (type 1), 1000 HP each; Program
        // ends the run when either THP reaches 0.
        b.EnemyTower = Tower("EnemyTower", 1, 13f, 1000f);
        b.WinPanel = Obj("WinPanel", hud, active: false);
        b.ReplayPanel = Obj("ReplayPanel", hud, active: false);
        b.FinalPanel = Obj("FinalPanel", hud, active: false);
        b.LosePanel = Obj("LosePanel", hud, active: false);
        // The enemy tower's list holds the three win panels, the player tower's the lose panel.
        b.EnemyTower.WhatObgsToShow = new[] { b.WinPanel, b.ReplayPanel, b.FinalPanel };
        b.PlayerTower.WhatObgsToShow = new[] { b.LosePanel };
        // a mode's battle holds ModeType, and its start window that later shows the results
        bool mode = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>().modchanged != "";
        b.Results = ModeResults(hud, mode);
        // In a mode the first entry of both lists, WinPanel and LosePanel, is replaced by the
        // results window, so it shows whichever tower falls.
        if (mode) b.EnemyTower.WhatObgsToShow[0] = b.PlayerTower.WhatObgsToShow[0] = b.Results.gameObject;
        // A child of the player base at local x 2 with a 3 by 4 box.
        GameObject alarm = Obj("Alarm", b.PlayerTower.transform, 2f, 0);
        Box(alarm, 3f, 4f);
        alarm.AddComponent<BuildingBehaviour>().WhatBuildingIsIt = BuildingBehaviour.BuildingType.BotAISignaler;

        // global vars
        gv.EndScoreTextMesh = b.Crystals;
        gv.Pl1MonTextMesh = b.Money;
        gv.Pl1MozgiTextMesh = b.Brains;
        gv.Pl1ExperienceTextMesh = b.Experience;
        gv.TimeInGame = b.Clock;
        gv.ModeNameMesh = b.ModeName;
        // Experience first, then crystals.
        gv.PlMoneysMark = new[] { b.Experience.transform, b.Crystals.transform };
        gv.ZomTower = b.PlayerTower;
        gv.TimeOutSound = Clip("timeout");
        gv.WhatToDisable = new GameObject[14];
        gv.ModeType = mode;
        // In a mode the result panel is the results window; otherwise a new inactive GameOver
        // object is made for it.
        b.ResultPanel = gv.WhatToDisable[0] = mode ? b.Results.gameObject : Obj("GameOver", hud, active: false);
        // Active only when i is below 5 or at least 10: Hud1 to Hud4 and Hud10 to Hud13 start
        // active, Hud5 to Hud9 inactive.
        for (int i = 1; i < 14; i++) gv.WhatToDisable[i] = Obj("Hud" + i, hud, active: i < 5 || i >= 10);
        gv.pauseMessage = Obj("PauseMessage", hud, active: false);
        gv.bonusObg = Obj("BonusWindow", hud, active: false);
        gv.magnitmark = Obj("MagnetMark", hud, active: false);
        gv.doubcoinmark = Obj("DoubleCoinsMark", hud, active: false);
        gv.SpeedOfGame = 1f;
        gv.MaxPlMozgi = 5;
        gv.PlMoney = 100;
        // a level's countdown is 1:59; a mode's hidden one runs an hour, past every time bracket
        gv.MinsInGame = mode ? 59f : 1f;
        gv.SecondsInGame = 59f;
        gv.charChangeObgs = new[] { Prefab(Obj("RageMark")), Prefab(Obj("CurseMark")) };
        // Two empty slots.
        gv.UnitsMaks = new GameObject[2];

        // the player's zombies
        ZombieBehaviour zombie = Unit("FootZombie", 0, ZombieBehaviour.botSposobnost.pexotinec, 120, 15, 1.2f, 1.0f, 0);
        // The container prefab, not the unit inside it, is what the creator gets in ZombiePrefabs.
        b.ZombiePrefab = zombie.transform.parent.gameObject;
        // Two spawn points at x -11, 0.3 apart in height.
        b.ZombieSpawns = new[] { Obj("ZombieSpawn0", x: -11f, y: -2.5f).transform, Obj("ZombieSpawn1", x: -11f, y: -2.8f).transform };
        // Placed under the HUD, so it follows the camera; Program clicks this object.
        GameObject creator = Obj("ZombieCreator", hud, -6f, -4f);
        Box(creator, 1.5f, 1.5f);
        Obj("CreatorAnim", creator.transform).AddComponent<Animator>();
        BotCreater bc = b.Creator = creator.AddComponent<BotCreater>();
        bc.ZombiePrefabs = new[] { b.ZombiePrefab };
        bc.spPoints = b.ZombieSpawns;
        bc.GB = gv;
        // cost 20, MyNumber 1 and WaitPromegutok 2 are the plain values for this creator.
        bc.cost = 20;
        bc.MyNumber = 1;
        bc.WaitPromegutok = 2f;
        bc.queueTextMesh = Text("Queue", creator.transform, 0, 1);
        bc.ZMSpAudio = Clips(2);

        // the level's army
        GameObject spawner = Obj("BotSpawner", x: 12f, y: -2.5f, tag: "BotSpAI");
        Box(spawner, 4f, 4f);
        BotSpawnerAI ai = b.Spawner = spawner.AddComponent<BotSpawnerAI>();
        // The spawner starts disabled; it is listed in gv.whatSriptsToEnable below.
        ai.enabled = false;
        GameObject[] kinds =
        {
            Unit("Soldier", 1, ZombieBehaviour.botSposobnost.pexotinec, 80, 10, 1f, 1.0f, 10).transform.parent.gameObject,
            Unit("Archer", 1, ZombieBehaviour.botSposobnost.dalnoboisik, 60, 8, 0.8f, 5f, 12).transform.parent.gameObject,
            Unit("Bomber", 1, ZombieBehaviour.botSposobnost.kamikadze, 50, 60, 1.5f, 0.8f, 14).transform.parent.gameObject,
            Unit("Knight", 1, ZombieBehaviour.botSposobnost.pexotinec, 200, 20, 0.7f, 1.0f, 20).transform.parent.gameObject,
            Unit("Gunner", 1, ZombieBehaviour.botSposobnost.dalnoboisik, 150, 15, 0.6f, 6f, 25).transform.parent.gameObject,
        };
        ai.AllZombiePrefabs = new GameObject[20];
        // The five kinds repeat in order: slot 7 holds kinds[7 % 5], the Bomber, and slot 19 the
        // Gunner.
        for (int i = 0; i < 20; i++) ai.AllZombiePrefabs[i] = kinds[i % 5];
        // Five empty slots.
        ai.CurZombiePrefabs = new GameObject[5];
        Transform humanSpawn0 = Obj("HumanSpawn0", x: 11f, y: -2.5f).transform, humanSpawn1 = Obj("HumanSpawn1", x: 11f, y: -2.8f).transform;
        // Human spawns are turned 180 degrees about z, the zombie spawns are not.
        humanSpawn0.rotation = Quaternion.Euler(0, 0, 180);
        humanSpawn1.rotation = Quaternion.Euler(0, 0, 180);
        ai.SpawnPoints = new[] { humanSpawn0, humanSpawn1 };
        Transform rocketPoint = Obj("RocketPoint", x: 12f, y: 4f).transform;
        // The rocket point at (12, 4) is tilted 30 degrees; the smoke point sits at (13, -2.5).
        rocketPoint.rotation = Quaternion.Euler(0, 0, 30);
        ai.voourgSPP = new[] { rocketPoint, Obj("SmokePoint", x: 13f, y: -2.5f).transform };
        ai.waitPromegutki = new[] { 3f, 4f, 5f, 6f, 7f };
        ai.rocketsSounds = Clips(2);
        ai.myBaseTower = b.EnemyTower;
        ai.warningsaboutskils = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Four inactive tips under the HUD, each with a 6 by 4 box; Program clicks those that
            // are active.
            GameObject tip = ai.warningsaboutskils[i] = Obj("Tip" + i, hud, 0, 0, active: false);
            Box(tip, 6f, 4f);
            tip.AddComponent<UpgradesInGame>().warndeact = true;
        }
        // Force -8, the opposite sign of the zombies' 8, with botType 1.
        GameObject rocket = Projectile("Rocket", -8f, 1);
        rocket.GetComponent<Bullet>().isrocket = true;
        rocket.GetComponent<Bullet>().fltm = 2f;
        GameObject smoke = Obj("SmokeCloud");
        ParticleSystem gas = smoke.AddComponent<ParticleSystem>();
        gas.startSize = 3f;
        gas.startSpeed = 3f;
        gas.startLifetime = 4f;
        GameObject flame = Obj("Flame", smoke.transform);
        Box(flame, 2f, 3f);
        flame.AddComponent<ZomKillSmoke>();
        // Made a prefab only after its Flame child exists, so the prefab includes the child.
        Prefab(smoke);
        // Order matters: rocket, smoke cloud, then two guns that are inactive children of the
        // enemy tower in the scene rather than prefabs.
        ai.voorugenie = new[] { rocket, smoke, Gun("AntiAirGun0", b.EnemyTower.transform, -1f, 3f), Gun("AntiAirGun1", b.EnemyTower.transform, 0f, 4f) };
        gv.bspai = ai;
        gv.whatSriptsToEnable = new MonoBehaviour[] { ai };

        // buildings
        GameObject shop = Obj("BuildingShop", hud, -3f, -4f);
        Box(shop, 1.5f, 1.5f);
        GameObject info = Obj("BuildingInfo", shop.transform, 0, 1f, active: false);
        BuildingCreate bcr = b.Building = shop.AddComponent<BuildingCreate>();
        // The factory is an inactive scene object, not a prefab, set up as a brain factory with
        // speed 4.
        GameObject factory = Obj("MoneyFactory", x: -10f, y: 0f, active: false);
        BuildingBehaviour fb = factory.AddComponent<BuildingBehaviour>();
        fb.WhatBuildingIsIt = BuildingBehaviour.BuildingType.BrainCreateFactory;
        fb.BrainsCreateSpeed = 4f;
        bcr.BuildingToCreate = factory;
        bcr.InfAboutBuildings = new[] { 100, 1, 20 };
        // Three info texts at local y 0, 0.5 and 1 inside the hidden info object; only the first
        // gets a LanguageController, holding one empty string.
        bcr.InfMeshs = new[] { Text("Cost", info.transform), Text("Level", info.transform, 0, 0.5f), Text("Output", info.transform, 0, 1f) };
        Lang(bcr.InfMeshs[0].gameObject, "");
        bcr.BCSound = Clips(2);
        bcr.ErObg = Message("Not enough experience");
        bcr.ErSpP = Obj("BuildingError", hud, -3f, -2f).transform;
        gv.fabricing = shop;

        // tutorial, touch, camera
        TutorialController tc = b.Tutorial = Obj("Tutorial", tag: "TutorialController").AddComponent<TutorialController>();
        // An empty array rather than null.
        tc.Podskazki = new GameObject[0];
        Obj("Multitouch").AddComponent<Mulritouch>();
        CameraScript cs = b.CameraScript = cam.AddComponent<CameraScript>();
        // Both borders were made earlier in this method, so the lookups find them.
        cs.borders = new[] { GameObject.Find("BorderRight"), GameObject.Find("BorderLeft") };
        cs.inpF = new[] { Obj("ArrowLeft", active: false), Obj("ArrowRight", active: false) };
        cs.btsp = ai;
        // Swipe bands at y -3.5 and 3.5.
        cs.maxBorders = new[] { Obj("SwipeBandLow", y: -3.5f).transform, Obj("SwipeBandHigh", y: 3.5f).transform };
        return b;
    }

    static LeaderBordController ModeResults(Transform hud, bool mode)
    {
        // Active only in a mode; outside one it is built anyway but stays hidden.
        GameObject go = Obj("ModeResults", hud, active: mode);
        Lang(go, "");
        LeaderBordController lb = go.AddComponent<LeaderBordController>();
        lb.myAn = go.AddComponent<Animator>();
        // Its animator and the Continue box both start disabled.
        lb.myAn.enabled = false;
        GameObject next = Obj("Continue", go.transform, 0, -3);
        Box(next, 2f, 1f).enabled = false;
        lb.scoremeshs = new TextMesh[9];
        // Scores step down from y 3 by 0.5, Score8 at -1; Score3 is parented to Continue, so its
        // local y 1.5 places it at -1.5 inside the window.
        for (int i = 0; i < 9; i++) lb.scoremeshs[i] = Text("Score" + i, i == 3 ? next.transform : go.transform, 0, 3 - i * 0.5f);
        lb.recDubObg = Obj("DoubleForAd", go.transform, 3, -3, active: false);
        // Each array holds four entries; the last pairs 100000 with 0 coins and 0 bonus.
        lb.deltsgod = new[] { 120, 240, 480, 100000 };
        lb.coinsfortimesgod = new[] { 3000, 2000, 1000, 0 };
        lb.bonusvalsgod = new[] { 10, 5, 2, 0 };
        GameObject tap = Obj("TapZone", go.transform);
        // A 16 by 6 tap area raised by 1.5.
        Box(tap, 16f, 6f).offset = new Vector2(0, 1.5f);
        GameSpeedChanger zone = tap.AddComponent<GameSpeedChanger>();
        zone.TapZone = true;
        zone.clickSound = Clip("click");
        return lb;
    }

    static TowerHP Tower(string name, int type, float x, float hp)
    {
        GameObject go = Obj(name, x: x, y: -1f, tag: "Zamok");
        // The hit box sits 1.5 toward the centre: local x 1.5 for type 0 and -1.5 otherwise, so
        // world x -11.5 for the base at -13 and 11.5 for the tower at 13.
        GameObject batz = Obj("BATZZamok", go.transform, type == 0 ? 1.5f : -1.5f, -1f, tag: "BATZZamok");
        Box(batz, 1f, 3f);
        Obj("Grafics", go.transform).AddComponent<SpriteRenderer>();
        TowerHP t = go.AddComponent<TowerHP>();
        t.THP = hp;
        t.maxHP = 3f;
        t.TowerType = type;
        // The fire object starts inactive.
        t.fire = Obj("Fire", go.transform, active: false);
        t.HpBar = Obj("HpBar", go.transform, -1.5f, 3f).AddComponent<LineRenderer>();
        return t;
    }

    static GameObject Gun(string name, Transform tower, float x, float y)
    {
        // Guns start inactive under the tower.
        GameObject go = Obj(name, tower, x, y, active: false);
        Obj("EnLight", go.transform).AddComponent<SpriteRenderer>();
        ZomKillSmoke z = go.AddComponent<ZomKillSmoke>();
        z.fireSpawner = true;
        z.damg = 20f;
        z.firSpP = Obj("Muzzle", go.transform, -0.5f, 0).transform;
        // Each gun builds its own GunShot prefab with force 10 and botType 1; damg 20,
        // GunAtackDist 0 and maxRotVal 80 complete it.
        z.insfire = Projectile("GunShot", 10f, 1);
        z.fireGunSpeed = 1f;
        z.GunAtackDist = 0f;
        z.SSV = 1f;
        z.snds = Clips(2);
        z.maxRotVal = 80f;
        return go;
    }
}

/// <summary>The battle scene's main parts, for the example's report and the tests.</summary>
public class Battle
{
    public Camera Camera;
    public CameraScript CameraScript;
    public GloabalVars Vars;
    /// <summary>
    /// Program reads THP on both towers each second.
    /// </summary>
    public TowerHP PlayerTower, EnemyTower;
    public BotCreater Creator;
    public GameObject ZombiePrefab;
    public Transform[] ZombieSpawns;
    public BotSpawnerAI Spawner;
    public BuildingCreate Building;
    public TutorialController Tutorial;
    public TextMesh Money, Brains, Experience, Crystals, Clock, ModeName;
    /// <summary>
    /// ResultPanel is the same object as Results' in a mode, otherwise the GameOver object.
    /// </summary>
    public GameObject WinPanel, ReplayPanel, FinalPanel, LosePanel, ResultPanel;
    /// <summary>
    /// Set in every battle, inside or outside a mode.
    /// </summary>
    public LeaderBordController Results;
}
