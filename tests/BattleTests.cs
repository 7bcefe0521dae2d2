/*
 * Drives whole battles through the Game base class's Host, which clicks, holds the mouse or
 * touches and advances frames, then checks the Battle handle's fields, scene objects found by name
 * or tag, saved slot files and the one-shot sounds played. Each test starts a battle with
 * StartBattle, Level or LoadBattle. Some tests first write values into Save.whatToSave and call
 * Save.Saving before loading. Spawn places copies of unit prefabs, and the tests then pin or
 * finish units by setting Speed and MyHP directly. Many expected values depend on the seconds
 * passed to Host.Run, so changes to the game's timers move these assertions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle's clock and HUD, the zombies, the level's army, combat and towers.
public class BattleTests : Game
{
    /// <summary>
    /// A human prefab is recognised by the tag of its first child and is turned 180 degrees about
    /// z, while zombies keep 0; every copy stands at y -2.5, and the ZombieBehaviour is searched
    /// from the clone's root down.
    /// </summary>
    static ZombieBehaviour Spawn(GameObject prefab, float x)
    {
        bool human = prefab.transform.GetChild(0).CompareTag("Human");
        GameObject go = (GameObject)Object.Instantiate(prefab, new Vector3(x, -2.5f, 0), Quaternion.Euler(0, 0, human ? 180 : 0));
        return go.GetComponentInChildren<ZombieBehaviour>();
    }
    /// <summary>
    /// kind indexes the spawner's full prefab list, not the region's current list, so a kind maps
    /// to the same prefab whatever the level.
    /// </summary>
    static GameObject Human(Battle b, int kind) { return b.Spawner.AllZombiePrefabs[kind]; }
    /// <summary>
    /// Counts each play of a clip with this name on the SoundsInGame source, so a clip played twice
    /// counts 2.
    /// </summary>
    static int Sounds(string clip) { return Find<AudioSource>("SoundsInGame").oneShots.Count(s => s.Key.name == clip); }
    static GameObject Named(string name) { return GameObject.Find(name); }

    [Fact]
    public void TappingTheCreatorSpendsCostAndBrainThenSpawnsAZombie()
    {
        Battle b = StartBattle();
        int money = b.Vars.PlMoney;
        Host.Click(b.Creator.gameObject);
        Assert.Equal(money - b.Creator.cost, b.Vars.PlMoney);
        Assert.Equal(1, b.Vars.PlMozgi);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Zombie"));
        Host.Run(2.1f);
        GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
        Assert.Single(zombies);
        Assert.InRange(zombies[0].transform.position.x, b.ZombieSpawns[0].position.x, b.ZombieSpawns[0].position.x + 2.6f);
    }

    [Fact]
    public void TheClockCountsDownAndTheHudShowsTheBattle()
    {
        Battle b = StartBattle();
        // The clock starts at 01:59; with SecondsInGame set to 1.5, running 1.6 seconds rolls it
        // over to 00:59 with MinsInGame at 0, turns its green part below 0.5 and plays the timeout
        // clip twice.
        Assert.Equal("01:59", b.Clock.text);
        Assert.Equal("Level 1, Region 1", b.ModeName.text);
        b.Vars.SecondsInGame = 1.5f;
        Host.Run(1.6f);
        Assert.Equal(0f, b.Vars.MinsInGame);
        Assert.Equal("00:59", b.Clock.text);
        Assert.True(b.Clock.color.g < 0.5f);
        Assert.Equal(2, Sounds("timeout"));

        // Money 1250 is shown shortened as 1.2k, crystals show the battle's 2 plus Editor's 3 as
        // 5, and brains show 2 of a cap of 5 as 2/5.
        b.Vars.PlMoney = 1250; b.Vars.PlExperience = 999; b.Vars.Cristals = 2; Editor.cristals = 3; b.Vars.PlMozgi = 2;
        Host.Frame(Dt);
        Assert.Equal(new[] { "1.2k", "999", "5", "2/5" }, new[] { b.Money.text, b.Experience.text, b.Crystals.text, b.Brains.text });

        // Pause sets timeScale to 0 and shows the pause message; unpaused, timeScale follows
        // SpeedOfGame, here 2, which is put back to 1 before the long runs below.
        b.Vars.pause = true;
        Host.Frame(Dt);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(b.Vars.pauseMessage.activeSelf);
        b.Vars.pause = false;
        b.Vars.SpeedOfGame = 2f;
        Host.Frame(Dt);
        Assert.Equal(2f, Time.timeScale);
        b.Vars.SpeedOfGame = 1f;

        // The player tower gets a huge THP so it outlasts the 59-second run; both boosts stay
        // marked at 00:00 and are all switched off 1.5 seconds later.
        b.PlayerTower.THP = 100000;
        b.Vars.magnitActivated = b.Vars.doublecoinsact = true;
        Host.Run(59f);
        Assert.True(b.Vars.magnitmark.activeSelf && b.Vars.doubcoinmark.activeSelf);
        Assert.Equal("00:00", b.Clock.text);
        Host.Run(1.5f);
        Assert.False(b.Vars.magnitActivated || b.Vars.doublecoinsact || b.Vars.magnitmark.activeSelf);

        // Game over shows the result panel and hides the second WhatToDisable object and the
        // spawner.
        b.Vars.GameIsOver = true;
        Host.Frame(Dt);
        Assert.True(b.ResultPanel.activeSelf);
        Assert.False(b.Vars.WhatToDisable[1].activeSelf);
        Assert.False(b.Spawner.gameObject.activeSelf);
    }

    [Fact]
    public void TheTitleFollowsTheLevelAndTheMode()
    {
        Battle b = StartBattle();
        LanguageController lang = b.ModeName.GetComponent<LanguageController>();
        // Each level is set on Editor.CurrentLevel and one frame runs before the title is read: 0
        // gives the tutorial title, 28 the final one, and 3 gives Level 3, Region 1.
        string[] titles = new[] { 0, 28, 3 }.Select(level => { Editor.CurrentLevel = level; Host.Frame(Dt); return b.ModeName.text; }).ToArray();
        Assert.Equal(new[] { "TUTORIAL LEVEL", "FINAL LEVEL", "Level 3, Region 1" }, titles);
        // Switching LangChanged to Rus changes only the word for Level, while the region part
        // stays in English; with ModeType on and modchanged GOD the title names hard mode in
        // whichever language is set.
        lang.LangChanged = "Rus";
        Host.Frame(Dt);
        Assert.Equal("Уровень 3, Region 1", b.ModeName.text);
        b.Vars.ModeType = true;
        Editor.modchanged = "GOD";
        Host.Frame(Dt);
        Assert.Equal("РЕЖИМ ХАРДКОРА", b.ModeName.text);
        lang.LangChanged = "Eng";
        Host.Frame(Dt);
        Assert.Equal("HARD MODE", b.ModeName.text);
    }

    [Fact]
    public void HardModeCountsUpAndRaisesTheLevel()
    {
        // In GOD mode at level 2 the enemy tower starts at 1000 and the clock counts up: 00:02
        // after 2 seconds, then 02:30 after 146 more with both towers kept alive, at which point
        // CurrentLevel is expected at 20 and stays 20 after dopmin is set to 7.
        Battle b = Level(2, "GOD");
        Assert.True(b.Vars.ModeType);
        Assert.Equal(1000f, b.EnemyTower.THP);
        Host.Run(2f);
        Assert.Equal("00:02", b.Clock.text);
        b.PlayerTower.THP = b.EnemyTower.THP = 1000000;
        Host.Run(146f);
        Assert.Equal("02:30", b.Clock.text);
        Assert.Equal(20, Editor.CurrentLevel);
        b.Vars.dopmin = 7;
        Host.Frame(Dt);
        Assert.Equal(20, Editor.CurrentLevel);
    }

    [Fact]
    public void EndlessRestoresItsWaveAndSavesAClearedOne()
    {
        // Slot index and value pairs written into the save before the endless battle loads, for
        // example slot 169 gets 5 and slot 207 gets 700.
        string[] run = { "168", "3", "169", "5", "192", "130", "193", "2", "194", "30", "207", "700", "150", "9" };
        for (int i = 0; i < run.Length; i += 2) Save.whatToSave[int.Parse(run[i])] = run[i + 1];
        Save.Saving();
        Battle b = Level(2, "ENDLESS");
        // The asserts tie restored values to those slots: level 5 from slot 169, player tower 700
        // from slot 207, and a title already naming wave 4 while slot 168 holds 3.
        Assert.Equal(5, Editor.CurrentLevel);
        Assert.Equal(10, b.Vars.MaxPlMozgi);
        Assert.Equal(45f, b.Vars.wavekil);
        Assert.Equal(new[] { 250, 3, 80 }, b.Building.InfAboutBuildings);
        Assert.Equal(700f, b.PlayerTower.THP);
        Assert.StartsWith("WAVE 4 ARMY TO KILL: 45", b.ModeName.text);
        Assert.StartsWith("02:1", b.Clock.text);
        Assert.Equal("9", SlotFile(1)[150]);
        // An UpgradesInGame made by hand with requiredExp 1000 is expected to read 1100 after one
        // frame of this endless run.
        UpgradesInGame brains = Scenes.Obj("Brains").AddComponent<UpgradesInGame>();
        brains.requiredExp = 1000;
        brains.Error2 = Scenes.Text("Price", null).gameObject;
        Host.Frame(Dt);
        Assert.Equal(1100f, brains.requiredExp);

        // Damage to the enemy tower is undone in endless: 300 taken from it shows 1000 again on
        // the next frame.
        b.EnemyTower.THP -= 300;
        Host.Frame(Dt);
        Assert.Equal(1000f, b.EnemyTower.THP);
        Editor.expRange2 = 640;
        b.Vars.totalLikls = 45;
        Host.Frame(Dt);
        Assert.True(b.Vars.GameIsOver && b.Vars.PlayerWin);
        string[] saved = SlotFile(1);
        Assert.Equal(new[] { "4", "5", "2", "30", "700" }, new[] { saved[168], saved[169], saved[193], saved[194], saved[207] });
        Assert.True(int.Parse(saved[170]) > 640);
        Assert.True(b.Results.scoremeshs[8].gameObject.activeSelf);
    }

    [Fact]
    public void AFreshEndlessRunWipesTheEndlessSlots()
    {
        // With these slots saved, the asserts expect level 2 to stay, slots 150, 199 and 207 to be
        // rewritten as 0, 2 and 0, and the tower, brain cap, dopmin and second building value to
        // be 1000, 5, 0 and 1.
        Save.whatToSave[150] = "9";
        Save.whatToSave[199] = "5";
        Save.whatToSave[207] = "300";
        Save.whatToSave[169] = "7"; Save.whatToSave[192] = "130"; Save.whatToSave[193] = "2";
        Save.Saving();
        Battle b = Level(2, "ENDLESS");
        Assert.Equal(2, Editor.CurrentLevel);
        Assert.Equal(new[] { "0", "2", "0" }, new[] { SlotFile(1)[150], SlotFile(1)[199], SlotFile(1)[207] });
        Assert.Equal(1000f, b.PlayerTower.THP);
        Assert.Equal(new[] { 5f, 0f, 1f }, new[] { b.Vars.MaxPlMozgi, b.Vars.dopmin, b.Building.InfAboutBuildings[1] });
    }

    [Fact]
    public void HoldingTheCreatorQueuesMoreWithinTheQueueLimit()
    {
        Battle b = StartBattle();
        Vector3 at = Camera.main.WorldToScreenPoint(b.Creator.transform.position);
        // Holding the mouse on the creator for 0.5 seconds queues 3, shows 3x and leaves 40 money;
        // with money and brain cap raised, another second stops the queue at 5.
        Host.MouseDown(at);
        Host.Run(0.5f);
        Assert.Equal(3, b.Vars.botCreateQueue);
        Assert.Equal("3x", b.Creator.queueTextMesh.text);
        Assert.Equal(40, b.Vars.PlMoney);
        b.Vars.PlMoney = 1000;
        b.Vars.MaxPlMozgi = 20;
        Host.Run(1f);
        Assert.Equal(5, b.Vars.botCreateQueue);
        Host.MouseUp();
        Host.Frame(Dt);

        // A copy of the creator numbered 2 stands 2 units to the right; after 2.2 seconds
        // MonotonCreateUnits is set, and a click on the copy clears it within another 2.2.
        BotCreater second = (BotCreater)Object.Instantiate(b.Creator);
        second.MyNumber = 2;
        second.transform.position = b.Creator.transform.position + new Vector3(2, 0, 0);
        Host.Run(2.2f);
        Assert.True(b.Vars.MonotonCreateUnits);
        Host.Click(second.gameObject);
        Host.Run(2.2f);
        Assert.False(b.Vars.MonotonCreateUnits);

        // With the tutorial not over and the queue emptied, two quick clicks leave only one unit
        // queued.
        b.Vars.TutorialIsOver = false;
        b.Vars.botCreateQueue = 0;
        Host.Frame(Dt);
        Host.Click(b.Creator.gameObject);
        Host.Click(b.Creator.gameObject);
        Assert.Equal(1, b.Vars.botCreateQueue);
    }

    [Fact]
    public void ATouchHeldOnTheCreatorQueuesEvenWhenItMoves()
    {
        Battle b = StartBattle();
        Vector2 at = Camera.main.WorldToScreenPoint(b.Creator.transform.position);
        // A touch that begins on the creator and then moves 4 pixels still counts as held, giving
        // a queue of 3 after 0.5 seconds; SetTouches with no touches lifts the finger.
        Host.SetTouches(Host.MakeTouch(at, TouchPhase.Began));
        Host.Frame(Dt);
        Host.SetTouches(Host.MakeTouch(at + new Vector2(4, 0), TouchPhase.Moved));
        Host.Run(0.5f);
        Host.SetTouches();
        Assert.Equal(3, b.Vars.botCreateQueue);
    }

    [Fact]
    public void TheArmyComesByRegionUnderItsCapWithBossesAndRockets()
    {
        Battle b = LoadBattle(2);
        // A prefab copy replaces the first full-list entry so the asserts can see it taken into
        // the region's current list after three frames.
        GameObject regional = Host.MakePrefab((GameObject)Object.Instantiate(Human(b, 0)));
        b.Spawner.AllZombiePrefabs[0] = regional;
        b.Vars.MaxPlMozgi = 2;
        b.PlayerTower.THP = 100000;
        Host.Frames(3, Dt);
        Assert.Same(regional, b.Spawner.CurZombiePrefabs[0]);
        // The first human found is a boss on a parent scaled 1.5, with HP (60 * 3 + 2 * 2 * 1.5) *
        // 0.6 = 111.6 and 36 experience; a regular one has (80 + 6) * 0.6 = 51.6.
        ZombieBehaviour boss = GameObject.FindGameObjectWithTag("Human").GetComponent<ZombieBehaviour>();
        Assert.True(boss.boss);
        Assert.Equal(1.5f, boss.transform.parent.localScale.x);
        Assert.Equal((60 * 3 + 2 * 2 * 1.5f) * 0.6f, boss.MyHP, 3);
        Assert.Equal(12 * 3, boss.expForMe);
        Host.Run(3.1f);
        ZombieBehaviour first = Host.FindAll(regional.name + "(Clone)")[0].GetComponentInChildren<ZombieBehaviour>();
        Assert.Equal((80 + 2 * 2 * 1.5f) * 0.6f, first.MyHP, 3);

        float rocketBlast = 0;
        // Runs at most 40 * 30 frames until a RocketBlast clone appears, and its damage must be
        // 220.
        for (int i = 0; i < 40 * 30 && rocketBlast == 0; i++)
        {
            Host.Frame(Dt);
            GameObject blast = Named("RocketBlast(Clone)");
            if (blast != null) rocketBlast = blast.GetComponent<Expl>().ExplYron;
        }
        Assert.Equal(220f, rocketBlast);
        // After 30 more seconds two regular and two boss humans stand, the player base is below
        // full HP, and the second rocket sound has played 16 times.
        Host.Run(30f);
        ZombieBehaviour[] humans = GameObject.FindGameObjectsWithTag("Human").Select(h => h.GetComponent<ZombieBehaviour>()).ToArray();
        Assert.Equal(2, humans.Count(h => !h.boss));
        Assert.Equal(2, humans.Count(h => h.boss));
        Assert.False(b.Vars.BaseHpIsMax);
        Assert.Equal(16, Find<AudioSource>("SoundsInGame").oneShots.Count(s => s.Key == b.Spawner.rocketsSounds[1]));
    }

    [Fact]
    public void ZombiesAtTheTowerRaiseTheArmysCap()
    {
        Battle b = Level(2);
        // With both towers kept alive and a brain cap of 2, 12 seconds bring two regular humans; a
        // zombie pinned at x 12.5 with huge HP then keeps their count between 5 and 7 after 25
        // more seconds.
        b.Vars.MaxPlMozgi = 2;
        b.PlayerTower.THP = b.EnemyTower.THP = 1e9f;
        Host.Run(12f);
        int Regular() { return GameObject.FindGameObjectsWithTag("Human").Count(h => !h.GetComponent<ZombieBehaviour>().boss); }
        Assert.Equal(2, Regular());
        ZombieBehaviour guard = Spawn(b.ZombiePrefab, 12.5f);
        Host.Frame(Dt);
        guard.MyHP = 1e9f;
        guard.Speed = 0;
        Host.Run(25f);
        Assert.InRange(Regular(), 5, 7);
    }

    [Fact]
    public void RegionsAndTipWindowsFollowTheLevel()
    {
        // Each row holds the level, the index of the one tip window expected open (-1 for none)
        // and a prefab offset: the region's second current prefab must be AllZombiePrefabs at
        // offset plus one.
        int[,] cases = { { 4, 1, 5 }, { 7, 2, 5 }, { 12, 3, 5 }, { 25, -1, 10 } };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            Start(cases[i, 0]);
            // Only for the level 25 row, a voits.gd file is created in the save folder before the
            // scene loads, and no tip or warningwin is expected.
            if (i == 3) File.Create(Path.Combine(Folder, "voits.gd")).Close();
            Host.LoadScene("GameScene");
            Host.Frames(3, Dt);
            Battle b = Scenes.Battle;
            for (int t = 0; t < 4; t++) Assert.Equal(t == cases[i, 1], b.Spawner.warningsaboutskils[t].activeSelf);
            Assert.Equal(cases[i, 1] >= 0, b.Vars.warningwin);
            Assert.Same(b.Spawner.AllZombiePrefabs[cases[i, 2] + 1], b.Spawner.CurZombiePrefabs[1]);
        }
    }

    [Fact]
    public void ACrowdAtTheTowerWakesTheGunsAndTheGas()
    {
        Battle b = Level(7);
        // Sixteen zombies packed near x 11.5 switch on guns 2 and 3, turn their EnLight green and
        // make a Smoke object; the one with expForMe 4 still lives a second later while fewer than
        // 5 zombies remain.
        for (int i = 0; i < 15; i++) Spawn(b.ZombiePrefab, 11.5f + i * 0.01f);
        ZombieBehaviour immune = Spawn(b.ZombiePrefab, 11.6f);
        immune.expForMe = 4;
        Host.Frame(Dt);
        ZomKillSmoke gun = b.Spawner.voorugenie[2].GetComponent<ZomKillSmoke>();
        Assert.True(gun.GunActivated && b.Spawner.voorugenie[3].GetComponent<ZomKillSmoke>().GunActivated);
        Assert.Equal(Color.green, gun.transform.FindChild("EnLight").GetComponent<SpriteRenderer>().color);
        GameObject smoke = Named("Smoke");
        Assert.NotNull(smoke);
        Host.Run(1f);
        Assert.True(immune != null);
        Assert.True(GameObject.FindGameObjectsWithTag("Zombie").Length < 5);
        // The smoke shrinks below size 3 after 3 more seconds and is gone 2.5 seconds after that;
        // a single pinned zombie at x 5 then keeps a gun on and a GunShot clone appears.
        Host.Run(3f);
        Assert.True(smoke.GetComponent<ParticleSystem>().startSize < 3f);
        Host.Run(2.5f);
        Assert.True(smoke == null);
        Spawn(b.ZombiePrefab, 5f).Speed = 0;
        Host.Run(2f);
        Assert.True(gun.GunActivated);
        Assert.NotNull(Named("GunShot(Clone)"));
    }

    [Fact]
    public void AnActiveGunAimsFiresAndPowersDown()
    {
        Battle b = Level(5);
        ZomKillSmoke gun = b.Spawner.voorugenie[2].GetComponent<ZomKillSmoke>();
        // Gun 2 switched on by hand turns to between 20 and 45 degrees toward a pinned zombie at x
        // 5, deals at least 45 damage or kills it, plays its first sound, and 30 seconds later is
        // off with a red light.
        gun.GunActivated = true;
        ZombieBehaviour zombie = Spawn(b.ZombiePrefab, 5f);
        zombie.Speed = 0;
        Host.Frame(Dt);
        float hp = zombie.MyHP;
        Host.Run(3f);
        Assert.InRange(gun.transform.localEulerAngles.z, 20f, 45f);
        Assert.True(zombie == null || zombie.MyHP <= hp - 45);
        Assert.Contains(Find<AudioSource>("SoundsInGame").oneShots, s => s.Key == gun.snds[0]);
        Host.Run(30f);
        Assert.False(gun.GunActivated);
        Assert.Equal(Color.red, gun.transform.FindChild("EnLight").GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void InEndlessAZombieReachingTheBaseDiesAndSetsOffGas()
    {
        Battle b = Level(1, "ENDLESS");
        // In endless a zombie spawned at x 12 is gone within three frames and leaves a Smoke
        // object.
        ZombieBehaviour z = Spawn(b.ZombiePrefab, 12f);
        Host.Frames(3, Dt);
        Assert.True(z == null);
        Assert.NotNull(Named("Smoke"));
    }

    [Fact]
    public void UnitsScaleWithLevelOrUpgradesAndFightInRange()
    {
        // Slots 2 and 4 hold 3 and 2 before level 6 loads; a new zombie is then expected at 150 HP
        // and 19 damage, and a human at 80 + 6 * 1.5 * 2 = 98 HP.
        Save.whatToSave[2] = "3";
        Save.whatToSave[4] = "2";
        Save.Saving();
        Battle b = Level(6);
        Host.Run(3.5f);
        ZombieBehaviour zombie = Spawn(b.ZombiePrefab, -1f);
        ZombieBehaviour human = Spawn(Human(b, 0), 0.2f);
        Host.Frame(Dt);
        Assert.Equal(150f, zombie.MyHP);
        Assert.Equal(19f, zombie.Yron);
        Assert.Equal(80 + 6 * 1.5f * 2, human.MyHP, 3);
        Assert.Same(human.gameObject, b.Vars.UnitsMaks[0]);
        Assert.Same(zombie.gameObject, b.Vars.UnitsMaks[1]);
        // In range the zombie stops moving for 1.05 seconds while the human takes one 19-point
        // hit, so its health line ends at (98 - 19) / 98, about 0.806.
        float zx = zombie.transform.position.x;
        Host.Run(1.05f);
        Assert.Equal(zx, zombie.transform.position.x, 3);
        Assert.Equal(98f - 19f, human.MyHP, 3);
        Assert.Equal((98f - 19f) / 98f, human.GetComponentInChildren<LineRenderer>().GetPosition(1).x, 3);

        // A dead human lowers createdUnits by one and drops loot worth 2, counting an Experience
        // as 1 and a Crystal as 2; its Corpse has Died set and is gone after 4.1 seconds.
        int created = b.Spawner.createdUnits;
        human.MyHP = 1;
        Host.Frame(Dt);
        Assert.True(human == null);
        Assert.Equal(created - 1, b.Spawner.createdUnits);
        Assert.Equal(2, Host.FindAll("Experience(Clone)").Length + Host.FindAll("Crystal(Clone)").Length * 2);
        GameObject corpse = Named("Corpse(Clone)");
        Assert.True(corpse.GetComponent<Animator>().GetBool("Died"));
        Host.Run(4.1f);
        Assert.True(corpse == null);

        // A zombie at 0 HP lowers PlMozgi from 1 to 0 and leaves a DieFlame clone.
        b.Vars.PlMozgi = 1;
        zombie.MyHP = 0;
        Host.Frame(Dt);
        Assert.Equal(0, b.Vars.PlMozgi);
        Assert.NotNull(Named("DieFlame(Clone)"));
    }

    [Fact]
    public void RangedUnitsShootUnitsAndTowersAndKamikazesBlowUp()
    {
        Battle b = Level(6);
        // A ranged human at x -7.5 brings the player tower below 2500 within 1.5 seconds, so the
        // base is no longer at full HP.
        ZombieBehaviour archer = Spawn(Human(b, 1), -7.5f);
        Host.Run(1.5f);
        Assert.True(b.PlayerTower.THP < 1000f * 2.5f);
        Assert.False(b.Vars.BaseHpIsMax);

        // A kamikaze at x -1.4 next to a zombie at -2 is gone within five frames, the zombie is
        // hurt or dead, and its blast carries ExplBotType 1.
        ZombieBehaviour zombie = Spawn(b.ZombiePrefab, -2f);
        ZombieBehaviour bomber = Spawn(Human(b, 2), -1.4f);
        Host.Frames(2, Dt);
        float hp = zombie.MyHP;
        Host.Frames(3, Dt);
        Assert.True(bomber == null);
        Assert.True(zombie == null || zombie.MyHP < hp);
        Assert.Equal(1, Named("KamikazeBlast(Clone)").GetComponent<Expl>().ExplBotType);
    }

    [Fact]
    public void RageAndCurseChangeStatsOnceWhileOnAndPoisonTicks()
    {
        Battle b = Level(6);
        ZombieBehaviour zombie = Spawn(b.ZombiePrefab, -4f);
        ZombieBehaviour human = Spawn(Human(b, 3), 4f);
        Host.Frame(Dt);
        float speed = zombie.Speed, humanHp = human.MyHP, humanDamage = human.Yron;
        // With charChangeRange 0.5, rage makes zombie speed 1.5 times as high and adds a RageMark
        // under BATZ's first child, while the curse halves human HP; switching both off removes
        // the mark and restores speed and human damage.
        b.Vars.charChangeRange = 0.5f;
        b.Vars.IiarostZombie = b.Vars.ProklHuman = true;
        Host.Frames(3, Dt);
        Assert.Equal(speed * 1.5f, zombie.Speed, 3);
        Assert.Equal(humanHp * 0.5f, human.MyHP, 3);
        Assert.NotNull(zombie.transform.FindChild("BATZ").GetChild(0).FindChild("RageMark(Clone)"));
        b.Vars.IiarostZombie = b.Vars.ProklHuman = false;
        Host.Frames(2, Dt);
        Assert.Null(zombie.transform.FindChild("BATZ").GetChild(0).FindChild("RageMark(Clone)"));
        Assert.Equal(speed, zombie.Speed, 3);
        Assert.Equal(humanDamage, human.Yron, 3);

        // A poison of 5 damage at PoisSpeed 2 lasting 1.2 seconds takes 10 HP within 1.1 seconds
        // and is destroyed by 1.4.
        GameObject poison = Scenes.Obj("Poison", zombie.transform.FindChild("BATZ").GetChild(0));
        Poison p = poison.AddComponent<Poison>();
        p.PoisonDamage = 5; p.PoisSpeed = 2; p.poisoinDuration = 1.2f;
        float hp = zombie.MyHP;
        Host.Run(1.1f);
        Assert.Equal(hp - 10, zombie.MyHP, 3);
        Host.Run(0.3f);
        Assert.True(poison == null);
    }

    [Fact]
    public void TowersScaleWithTheLevelAndEndTheBattle()
    {
        // Level 4 towers start at 3000 for the enemy and 2000 for the player; at 1500 the enemy
        // bar ends at 1.5 and BaseHpIsMax stays true, and at 0 the player wins, the win panel
        // shows, the Grafics sprite hides and fire appears.
        Battle b = Level(4);
        Assert.Equal(3000f, b.EnemyTower.THP);
        Assert.Equal(2000f, b.PlayerTower.THP);
        b.EnemyTower.THP = 1500;
        Host.Frame(Dt);
        Assert.Equal(1.5f, b.EnemyTower.HpBar.GetPosition(1).x, 3);
        Assert.True(b.Vars.BaseHpIsMax);
        b.EnemyTower.THP = 0;
        Host.Frame(Dt);
        Assert.True(b.Vars.GameIsOver && b.Vars.PlayerWin);
        Assert.True(b.WinPanel.activeSelf);
        Assert.False(b.EnemyTower.transform.FindChild("Grafics").GetComponent<SpriteRenderer>().enabled);
        Assert.True(b.EnemyTower.fire.activeSelf);

        // Winning level 3 when maxLevel is already 5 shows the replay panel instead of the win
        // panel.
        b = Level(3);
        Editor.maxLevel = 5;
        b.EnemyTower.THP = 0;
        Host.Frame(Dt);
        Assert.True(b.ReplayPanel.activeSelf && !b.WinPanel.activeSelf);

        // Winning level 28 shows the final panel, raises maxLevel to 29 and sets gameFinished and
        // ExpCount; losing level 3 shows the lose panel.
        b = Level(28);
        b.EnemyTower.THP = 0;
        Host.Frame(Dt);
        Assert.True(b.FinalPanel.activeSelf);
        Assert.Equal(29, Editor.maxLevel);
        Assert.True(Editor.gameFinished && b.Vars.ExpCount);

        b = Level(3);
        b.PlayerTower.THP = 0;
        Host.Frame(Dt);
        Assert.True(b.LosePanel.activeSelf && !b.Vars.PlayerWin);
    }

    [Fact]
    public void InAModeTheTowersReportTheResult()
    {
        Battle b = Level(2, "GOD");
        Host.Run(1f);
        b.EnemyTower.THP = 0;
        Host.Frames(2, Dt);
        Assert.True(b.ResultPanel.activeSelf && b.Vars.PlayerWin);
        Assert.True(b.Results.scoremeshs[5].gameObject.activeSelf);
        Assert.Equal("00:01", b.Results.scoremeshs[6].text);

        b = Level(2, "GOD");
        b.PlayerTower.THP = 0;
        Host.Frame(Dt);
        Assert.True(b.Results.scoremeshs[7].gameObject.activeSelf);
        Assert.False(b.Vars.PlayerWin);
    }
}
