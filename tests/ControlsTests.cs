/*
 * Drives battle scenes through the Host's simulated clicks, key presses, frames and timed runs,
 * then checks the shared state in b.Vars, the save data and the objects left in the scene. Tests
 * load a level, build any HUD pieces the level lacks with Builders and Scenes, and set fields and
 * flags. Where pieces are added, a frame usually runs before any interaction so the new scripts
 * start. The helpers Enabler, Buy, Upgrade, Speed and Weather wire component fields that several
 * tests reuse. Many asserts trace a price or value through one or two upgrades, with the
 * arithmetic written out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Buildings, pickups, powers, in-battle upgrades, speed, tutorial, camera, weather, screen.
public class ControlsTests : Game
{
    /// <summary>
    /// Places a clickable under the camera's HUD child so it moves with the camera. This expects
    /// the battle camera to have a child named HUD.
    /// </summary>
    static T Hud<T>(Battle b, string name, float x, float y) where T : MonoBehaviour, new()
    {
        return Builders.Clickable<T>(name, b.Camera.transform.FindChild("HUD"), x, y);
    }
    /// <summary>
    /// GameObject.Find only sees active objects, so a non-null result also shows that a spawned
    /// clone is active.
    /// </summary>
    static GameObject Named(string name) { return GameObject.Find(name); }

    [Fact]
    public void BuildingsAreUpgradedWithExperienceAndTheFactoryPays()
    {
        Battle b = Level(1);
        b.Vars.PlExperience = 500;
        Host.Click(b.Building.gameObject);
        Host.Click(b.Building.gameObject);
        // The two clicks buy two upgrades at 100 and then 160 experience, leaving 500 − 100 − 160
        // = 240.
        Assert.Equal(500 - 100 - 160, b.Vars.PlExperience);
        Assert.Equal(new[] { 250, 3, 40 }, b.Building.InfAboutBuildings);
        Assert.True(b.Vars.brainsFactoryUpgraded);
        // Each label mirrors one InfAboutBuildings entry as text.
        Assert.Equal(new[] { "250", "LEVEL 3", "40" }, b.Building.InfMeshs.Select(m => m.text));
        // A third click with 240 experience is refused. It spawns the warning, whose alpha is
        // already below 1 as it fades.
        Host.Click(b.Building.gameObject);
        GameObject warning = Named("Not enough experience(Clone)");
        Assert.True(warning.GetComponent<TextMesh>().color.a < 1);
        Host.Run(3.1f);
        // A destroyed Unity object compares equal to null with ==, which is why destroyed objects
        // are checked this way rather than with Assert.Null.
        Assert.True(warning == null);
        // Setting the first value to 1650 shows the short form of large numbers: the label reads
        // 1.6k. Within 4.1 s, money rises by exactly the third value, 40.
        b.Building.InfAboutBuildings[0] = 1650;
        int money = b.Vars.PlMoney;
        Host.Run(4.1f);
        Assert.Equal("1.6k", b.Building.InfMeshs[0].text);
        Assert.Equal(money + 40, b.Vars.PlMoney);
    }

    [Fact]
    public void TheAlarmHurtsTheBaseWhenHumansCrowdIt()
    {
        Battle b = Level(2);
        // Six copies of the first spawner prefab, turned 180° about z, all stand at (−10.5, −2.5).
        // The frame lets their scripts start before the cleanup.
        ZombieBehaviour[] crowd = Enumerable.Range(0, 6).Select(i => ((GameObject)Object.Instantiate(b.Spawner.AllZombiePrefabs[0],
            new Vector3(-10.5f, -2.5f, 0), Quaternion.Euler(0, 0, 180))).GetComponentInChildren<ZombieBehaviour>()).ToArray();
        Host.Frame(Dt);
        b.Spawner.gameObject.SetActive(false);
        // With the spawner off, every other Human-tagged unit is removed through its parent root,
        // so only the crowd remains.
        foreach (GameObject h in GameObject.FindGameObjectsWithTag("Human")) if (!crowd.Contains(h.GetComponent<ZombieBehaviour>())) Object.Destroy(h.transform.parent.gameObject);
        // Speed and Yron are zeroed so the crowd stays put. The tower's HP is then expected to
        // stay at 5000 until the alarm acts.
        foreach (ZombieBehaviour h in crowd) { h.Speed = 0; h.Yron = 0; }
        b.PlayerTower.THP = 5000;
        // By 19 s the alarm flag is set but the tower is untouched. Over the next 2 s it loses
        // between 70 and 130 HP.
        Host.Run(19f);
        Assert.True(b.Vars.zombasedamaged);
        Assert.Equal(5000f, b.PlayerTower.THP);
        Host.Run(2f);
        Assert.InRange(b.PlayerTower.THP, 5000 - 130, 5000 - 70);
    }

    [Fact]
    public void PickupsAreCollectedByTapOrMagnetAndExpire()
    {
        Battle b = Level(1);
        ZombieBehaviour unit = b.ZombiePrefab.transform.GetChild(0).GetComponent<ZombieBehaviour>();
        // Pickups come from the unit's expColected prefab, spawned at z = −2. Here addRang 10 is
        // what collecting it adds.
        ColectiongEXP exp = ((GameObject)Object.Instantiate(unit.expColected, new Vector3(-8, 0, -2), Quaternion.identity)).GetComponent<ColectiongEXP>();
        exp.addRang = 10;
        Host.Frame(Dt);
        // The click aims at a screen point just above the pickup. A hit stops its Animator at
        // once, and within 1 s the pickup is gone and 10 experience is added.
        Host.Click(Camera.main.WorldToScreenPoint(new Vector3(-8, 0.5f, 0)));
        Assert.False(exp.GetComponent<Animator>().enabled);
        Host.Run(1f);
        Assert.True(exp == null);
        Assert.Equal(10, b.Vars.PlExperience);

        // With magnet and double coins on, untapped pickups are collected. The 10-point pickup
        // adds 20 (10 → 30), and the crystal adds 1.
        b.Vars.magnitActivated = b.Vars.doublecoinsact = true;
        ColectiongEXP exp2 = ((GameObject)Object.Instantiate(unit.expColected, new Vector3(-8, 0, -2), Quaternion.identity)).GetComponent<ColectiongEXP>();
        exp2.addRang = 10;
        Object.Instantiate(unit.cristCollected, new Vector3(-9, 0, -2), Quaternion.identity);
        Host.Run(1.5f);
        Assert.Equal(30, b.Vars.PlExperience);
        Assert.Equal(1, b.Vars.Cristals);

        b.Vars.magnitActivated = false;
        // Left alone with magnet off, a pickup lasts more than 9.5 s but less than 10.1 s.
        ColectiongEXP left = ((GameObject)Object.Instantiate(unit.expColected, new Vector3(-8, 0, -2), Quaternion.identity)).GetComponent<ColectiongEXP>();
        Host.Run(9.5f);
        Assert.True(left != null);
        Host.Run(0.6f);
        Assert.True(left == null);
        left = ((GameObject)Object.Instantiate(unit.expColected, new Vector3(-8, 0, -2), Quaternion.identity)).GetComponent<ColectiongEXP>();
        // Game over clears a fresh pickup within two frames.
        b.Vars.GameIsOver = true;
        Host.Frames(2, Dt);
        Assert.True(left == null);
    }

    SuperPowerEnabler Enabler(Battle b, float x, out GameObject panel)
    {
        // Buy hands each power the icon's SpriteRenderer. The LineRenderer is the cooldown bar
        // read in the acid test. The panel starts inactive at (x, 0) and opens when the button is
        // clicked.
        SuperPowerEnabler e = Hud<SuperPowerEnabler>(b, "PowerButton" + x, x, 3f);
        Scenes.Obj("Icon", e.transform).AddComponent<SpriteRenderer>();
        Scenes.Obj("Cooldown", e.transform).AddComponent<LineRenderer>();
        e.SupPowerObect = panel = Scenes.Obj("PowerPanel" + x, b.Camera.transform.FindChild("HUD"), x, 0, active: false);
        e.MeshValueMaxPos = 2f;
        e.ClickedCol = Color.green;
        e.SPSound = Scenes.Clip("power");
        return e;
    }
    SuperPower Buy(SuperPowerEnabler e, GameObject panel, SuperPower.typeOfPower type, float x)
    {
        // Each power sits in the panel, starts at a price of 100 experience (regExp) and spawns
        // its error message at its own position.
        SuperPower p = Builders.Clickable<SuperPower>(type.ToString(), panel.transform, x, 0);
        p.SuperPowerType = type;
        p.SPController = e;
        p.regExp = 100;
        p.moneyObg = Scenes.Text("Price", p.transform);
        p.PowerSpriteRender = e.GetComponentInChildren<SpriteRenderer>();
        p.changedSprite = new Sprite("used");
        p.SupPowerSound = Scenes.Clips(2);
        p.ErrorText = Scenes.Message("Not enough experience for the power");
        p.ErrorSpPoint = p.transform;
        return p;
    }

    [Fact]
    public void AcidIsBoughtPlacedWithATapAndCoolsDown()
    {
        Battle b = Level(1);
        GameObject panel;
        SuperPowerEnabler e = Enabler(b, -2, out panel);
        SuperPower acid = Buy(e, panel, SuperPower.typeOfPower.kislota, -3);
        // The holder is what the acid power switches on. Its 40 × 8 zone collider covers the spot
        // that the tap at screen (640, 200) must hit.
        GameObject holder = Scenes.Obj("AcidZone", b.Camera.transform.FindChild("HUD"), 0, 0, active: false);
        GameObject zoneObj = Scenes.Obj("AllZone", holder.transform);
        Scenes.Box(zoneObj, 40, 8);
        AllZoneForSPower zone = zoneObj.AddComponent<AllZoneForSPower>();
        acid.powerToCreate = holder;
        GameObject blast = Scenes.Explosion("AcidBlast", 0, 100);
        blast.GetComponent<Expl>().isSupPower = true;
        blast.GetComponent<Expl>().SaveNumber = 24;
        zone.PoWeR = blast;
        zone.MyCreaterPower = e;
        zone.cam = b.Camera;
        zone.btspawner = b.Spawner;
        // With these saved entries, the blast (SaveNumber 24) is expected at scale 1.2 and damage
        // 130 instead of 1 and 100.
        Save.whatToSave[25] = "2"; Save.whatToSave[26] = "3"; Save.Saving();
        b.Vars.PlExperience = 250;
        Host.Frame(Dt);

        Host.Click(e.gameObject);
        Assert.True(panel.activeSelf);
        Host.Click(acid.gameObject);
        // Buying spends 100 of the 250 experience and raises the next price to 170. The panel
        // closes, the zone opens, and the power stays unready.
        Assert.Equal(150, b.Vars.PlExperience);
        Assert.Equal(170, acid.regExp);
        Assert.True(holder.activeSelf && !panel.activeSelf && !e.PowerIsReady);
        // A tap inside the zone places the blast, hides the zone and starts the cooldown.
        Host.Click(new Vector3(640, 200, 0));
        Assert.False(holder.activeSelf);
        Assert.True(b.Vars.superPowerUsed && e.startCountKD);
        Expl made = Named("AcidBlast(Clone)").GetComponent<Expl>();
        Assert.Equal(1 + 0.2f, made.transform.localScale.x, 3);
        Assert.Equal(130f, made.ExplYron);
        Host.Run(5f);
        // At 5 s the bar's end is at x ≈ 1, half of MeshValueMaxPos 2. The power is ready again by
        // 10.2 s.
        Assert.Equal(1f, e.GetComponentInChildren<LineRenderer>().GetPosition(1).x, 1);
        Host.Run(5.2f);
        Assert.True(e.PowerIsReady);

        // A second purchase needs 170 but only 150 is left, so the error shows and experience is
        // unchanged.
        Host.Click(e.gameObject);
        Host.Click(acid.gameObject);
        Assert.NotNull(Named("Not enough experience for the power(Clone)"));
        Assert.Equal(150, b.Vars.PlExperience);
    }

    [Fact]
    public void APoisonPowerRaisesItsPoisonAndPowersNeverHurtTowers()
    {
        Battle b = Level(1);
        Save.whatToSave[29] = "2"; Save.whatToSave[30] = "1"; Save.whatToSave[31] = "3"; Save.whatToSave[32] = "4"; Save.Saving();
        Poison poison = Scenes.Prefab(Scenes.Obj("PoisonCloud")).AddComponent<Poison>();
        // These are the cloud's base values: damage 5, speed 1, duration 4.
        poison.PoisonDamage = 5; poison.PoisSpeed = 1; poison.poisoinDuration = 4;
        Expl gas = Scenes.Explosion("GasPower", 0, 500).GetComponent<Expl>();
        gas.isSupPower = gas.CanPoison = true;
        gas.SaveNumber = 29;
        gas.poisObgect = poison.gameObject;
        float hp = b.EnemyTower.THP;
        // This power blast lands on the enemy tower's BATZZamok point. The tower's HP must stay
        // unchanged, as checked at the end.
        Object.Instantiate(gas.gameObject, b.EnemyTower.transform.FindChild("BATZZamok").position, Quaternion.identity);
        foreach (float x in new[] { -3f, 3f })
        {
            ZombieBehaviour human = ((GameObject)Object.Instantiate(b.Spawner.AllZombiePrefabs[0], new Vector3(x, -2.5f, 0), Quaternion.Euler(0, 0, 180))).GetComponentInChildren<ZombieBehaviour>();
            // Zero speed and huge HP keep each target alive and in place. The frame starts its
            // scripts before the blast at its BATZ point.
            human.Speed = 0; human.MyHP = 1e6f;
            Host.Frame(Dt);
            Object.Instantiate(gas.gameObject, human.transform.FindChild("BATZ").position, Quaternion.identity);
            Host.Frames(2, Dt);
            Poison made = human.GetComponentInChildren<Poison>();
            // Each target gets its own raised poison: 5 + 10 × 3 = 35 damage, 1 + 0.5 × 4 = 3
            // speed and 4 + 1 × 2 = 6 duration.
            Assert.Equal(new[] { 5 + 10f * 3, 1 + 0.5f * 4, 4 + 1f * 2 }, new[] { made.PoisonDamage, made.PoisSpeed, made.poisoinDuration });
        }
        // The prefab keeps its base damage, so the raise applies only to the copies on targets.
        Assert.Equal(5f, poison.PoisonDamage);
        Assert.Equal(hp, b.EnemyTower.THP);
    }

    [Fact]
    public void SkullsTakeTheNextFreePlaceAndCancelClosesThePanel()
    {
        Battle b = Level(1);
        GameObject panel;
        SuperPowerEnabler e = Enabler(b, 2, out panel);
        SuperPower skull = Buy(e, panel, SuperPower.typeOfPower.superCherep, 1);
        SuperPower cancel = Buy(e, panel, SuperPower.typeOfPower.cancel, 3);
        // Each skull is expected under powerSpPoint (x = −10), at the next free place.
        skull.enableTableType = true;
        skull.powerToCreate = Scenes.Prefab(Scenes.Obj("Skull"));
        skull.powerSpPoint = Scenes.Obj("Skulls", x: -10f).transform;
        b.Vars.PlExperience = 2000;
        Host.Frame(Dt);
        // There are four purchases, each followed by a 10.5 s wait for the cooldown. Before the
        // third, the first skull is destroyed, so three remain, at 0, −2 and −4.
        for (int i = 0; i < 4; i++)
        {
            if (i == 2) Object.Destroy(skull.powerSpPoint.GetChild(0).gameObject);
            Host.Click(e.gameObject);
            Host.Click(skull.gameObject);
            Host.Run(10.5f);
        }
        Assert.Equal(new[] { 0f, -2f, -4f }, Enumerable.Range(0, 3).Select(i => skull.powerSpPoint.GetChild(i).localPosition.x).OrderByDescending(x => x));
        // Prices go 100, 170, 289, 491, each about 1.7 times the last (289 × 1.7 = 491.3 → 491).
        Assert.Equal(2000 - 100 - 170 - 289 - 491, b.Vars.PlExperience);
        Host.Click(e.gameObject);
        // Clicking the cancel power closes the panel.
        Host.Click(cancel.gameObject);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void RageRunsForItsUpgradedDurationBlinkingAtTheEnd()
    {
        Battle b = Level(1);
        // With these saved entries and SvNymber 33, the changer sets charChangeRange to 0.6 and
        // turns rage on within one frame.
        Save.whatToSave[33] = "2"; Save.whatToSave[35] = "1"; Save.Saving();
        GameObject root = Scenes.Obj("Rage");
        CharacteristicChanger cc = Scenes.Obj("Aura", root.transform).AddComponent<CharacteristicChanger>();
        cc.gameObject.AddComponent<SpriteRenderer>();
        cc.TypeOfChagner = CharacteristicChanger.TOChanger.IarostZombarei;
        cc.SvNymber = 33;
        cc.UC = new[] { 1f, 0.1f };
        cc.ChangerDuration = 6f;
        Host.Frame(Dt);
        Assert.True(b.Vars.IiarostZombie);
        Assert.Equal(0.6f, b.Vars.charChangeRange, 3);
        Host.Run(4.5f);
        bool seenOff = false;
        // Near the end of its run, the aura's sprite is off in at least one of 15 frames, which is
        // the blink.
        for (int i = 0; i < 15; i++) { Host.Frame(Dt); seenOff |= !cc.GetComponent<SpriteRenderer>().enabled; }
        Assert.True(seenOff);
        // Then the whole Rage root is destroyed and the flag is cleared.
        Host.Run(3.2f);
        Assert.True(root == null);
        Assert.False(b.Vars.IiarostZombie);
    }

    UpgradesInGame Upgrade(Battle b, string name, float x, float price)
    {
        // Upgrade buttons sit at y = −2 on the HUD. Error2 is the BrainsPrice text that shows the
        // current price.
        UpgradesInGame u = Hud<UpgradesInGame>(b, name, x, -2f);
        u.requiredExp = price;
        u.Error = Scenes.Message("Too few crystals");
        u.Error2 = Scenes.Obj("BrainsPrice", u.transform);
        u.Error2.AddComponent<TextMesh>();
        u.erSpPooint = u.transform;
        u.uiclick = Scenes.Clips(2);
        return u;
    }

    [Fact]
    public void InBattleUpgradesCostCrystalsOrExperience()
    {
        Battle b = Level(1);
        UpgradesInGame magnet = Upgrade(b, "Magnet", -6, 5), pack = Upgrade(b, "BrainPack", -4, 5), brains = Upgrade(b, "Brains", -2, 1000);
        magnet.magnetactivator = true;
        pack.brainparkactivator = true;
        // Crystals are kept in two counters: 6 in Editor.cristals and 4 in the battle.
        Editor.cristals = 6; b.Vars.Cristals = 4;
        b.Vars.bonuswinactiv = true;
        Find<AudioSource>("MusicInGame").Pause();
        Host.Frame(Dt);
        // The 5-crystal magnet is paid entirely from Editor.cristals (6 → 1, while the battle
        // keeps 4). It also closes the bonus window and resumes the paused music.
        Host.Click(magnet.gameObject);
        Assert.True(b.Vars.magnitActivated && !b.Vars.bonuswinactiv);
        Assert.Equal(new[] { 1, 4 }, new[] { Editor.cristals, b.Vars.Cristals });
        Assert.True(Find<AudioSource>("MusicInGame").isPlaying);
        // A second magnet click leaves both counters alone and shows the error.
        Host.Click(magnet.gameObject);
        Assert.Equal(4, b.Vars.Cristals);
        Assert.NotNull(Named("Too few crystals(Clone)"));
        int money = b.Vars.PlMoney;
        // The pack, also 5 crystals, takes the remaining 1 + 4 and adds 2000 money.
        Host.Click(pack.gameObject);
        Assert.Equal(money + 2000, b.Vars.PlMoney);
        Assert.Equal(new[] { 0, 0 }, new[] { Editor.cristals, b.Vars.Cristals });

        b.Vars.PlExperience = 1200;
        b.Vars.MaxPlMozgi = 20;
        // With brains, 1200 − 1000 leaves 200 experience and max brains go 20 → 25. The price
        // rises by 400 to 1400, shown as 1.4k.
        Host.Click(brains.gameObject);
        Assert.Equal(25, b.Vars.MaxPlMozgi);
        Assert.Equal(200, b.Vars.PlExperience);
        Assert.Equal(1000 + 4 * 100, brains.requiredExp);
        Assert.Equal("1.4k", brains.Error2.GetComponent<TextMesh>().text);

        UpgradesInGame close = Upgrade(b, "CloseTip", 0, 0);
        // With warndeact set, the click clears warningwin and hides the button itself.
        close.warndeact = true;
        b.Vars.warningwin = true;
        Host.Frame(Dt);
        Host.Click(close.gameObject);
        Assert.False(b.Vars.warningwin || close.gameObject.activeSelf);
    }

    GameSpeedChanger Speed(Battle b, string name, float x)
    {
        // Each button cycles through myValues and shows the matching sprite from marks. pauseMark,
        // set below, makes the same script pause instead.
        GameSpeedChanger g = Hud<GameSpeedChanger>(b, name, x, 3.5f);
        g.gameObject.AddComponent<SpriteRenderer>();
        g.myValues = new[] { 1f, 2f, 3f };
        g.marks = new[] { new Sprite("x1"), new Sprite("x2"), new Sprite("x3") };
        g.clickSound = Scenes.Clip("tick");
        g.supPPart = Scenes.Obj("Sparks");
        g.pobg = Scenes.Obj("PauseButtonBack", active: false);
        g.warns = new[] { Scenes.Obj("Warn") };
        return g;
    }

    [Fact]
    public void SpeedPauseAndTapZoneButtons()
    {
        Battle b = Level(2);
        GameSpeedChanger speed = Speed(b, "Speed", 5), pause = Speed(b, "Pause", 6), bonusPause = Speed(b, "BonusPause", 7);
        pause.pauseMark = bonusPause.pauseMark = true;
        bonusPause.bonusObg = b.Vars.bonusObg;
        // TapZone is a GameSpeedChanger already present on the results object.
        GameSpeedChanger zone = b.Results.transform.FindChild("TapZone").GetComponent<GameSpeedChanger>();
        Host.Frame(Dt);
        // Clicks cycle the speed 1 → 2 → 3 → 1.
        Host.Click(speed.gameObject);
        Assert.Equal(2f, b.Vars.SpeedOfGame);
        Assert.Equal("x2", speed.GetComponent<SpriteRenderer>().sprite.name);
        Host.Click(speed.gameObject);
        Host.Click(speed.gameObject);
        Assert.Equal(1f, b.Vars.SpeedOfGame);
        // Pause sets timeScale to 0 and stops the music. A speed click then unpauses and keeps
        // speed 1.
        Host.Click(pause.gameObject);
        Assert.True(b.Vars.pause && Time.timeScale == 0);
        Assert.False(Find<AudioSource>("MusicInGame").isPlaying);
        Host.Click(speed.gameObject);
        Assert.False(b.Vars.pause);
        Assert.Equal(1f, b.Vars.SpeedOfGame);
        // The bonus pause opens the bonus window. The pause flag is reset by hand so the Escape
        // checks start unpaused.
        Host.Click(bonusPause.gameObject);
        Assert.True(b.Vars.bonuswinactiv && b.Vars.bonusObg.activeSelf);
        b.Vars.pause = false;

        // Escape does nothing while the bonus window is open. Once it is closed, Escape pauses and
        // leaves the warning hidden.
        Host.Press(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.True(b.Vars.bonuswinactiv && !b.Vars.pause);
        b.Vars.bonuswinactiv = false;
        Host.Press(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.True(b.Vars.pause);
        Assert.False(pause.warns[0].activeSelf);

        b.Results.gameObject.SetActive(true);
        b.ResultPanel.SetActive(true);
        b.Vars.warningwin = true;
        Host.Frame(Dt);
        // With the results and a warning shown, a tap on the zone unpauses, clears the warning and
        // hides the result panel.
        Host.Click(zone.gameObject);
        Assert.False(b.Vars.pause || b.Vars.warningwin || b.ResultPanel.activeSelf);
    }

    [Fact]
    public void TheTutorialShowsOneHintAtATimeUntilItsContinueButton()
    {
        // Battle 0 runs the tutorial, which starts with 1000 experience and 5 crystals.
        Battle b = LoadBattle(0);
        TutorialController tc = b.Tutorial;
        // Three inactive hints are paired with three arrows: the first arrow advances, and the
        // third is the continue button.
        tc.Podskazki = Enumerable.Range(0, 3).Select(i => Scenes.Obj("Hint" + i, active: false)).ToArray();
        TutoriakStrelki next = null, go = null;
        for (int i = 0; i < 3; i++)
        {
            TutoriakStrelki s = Builders.Clickable<TutoriakStrelki>("Arrow" + i, tc.transform, 0, 0);
            s.IsContGameBut = i == 2;
            if (i == 0) next = s; else if (i == 2) go = s;
        }
        Host.Frames(2, Dt);
        Assert.Equal(1000, b.Vars.PlExperience);
        Assert.Equal(5, b.Vars.Cristals);
        Assert.Equal(new[] { true, false, false }, tc.Podskazki.Select(h => h.activeSelf));
        Host.Click(next.gameObject);
        Assert.Equal(1, tc.PodskazkaNumber);
        Assert.Equal(new[] { false, true, false }, tc.Podskazki.Select(h => h.activeSelf));
        // During hint 1, clicking the building opens its BuildingToCreate, sets its values to 160,
        // level 1, 20, and moves on to hint 2.
        Host.Click(b.Building.gameObject);
        Assert.True(b.Building.BuildingToCreate.activeSelf);
        Assert.Equal(new[] { 160, 1, 20 }, b.Building.InfAboutBuildings);
        Assert.Equal(2, tc.PodskazkaNumber);
        int brains = b.Vars.MaxPlMozgi;
        // The brains upgrade, priced at 100, still adds 5 but leaves the tutorial on hint 2.
        Host.Click(Upgrade(b, "Brains", -2, 100).gameObject);
        Assert.Equal(new[] { 2, brains + 5 }, new[] { tc.PodskazkaNumber, b.Vars.MaxPlMozgi });
        Host.Frame(Dt);
        // Continue ends the tutorial, sets the building's first value to 100 and writes the
        // tutorial achievement to save slot 1. A frame later the hints are destroyed and the
        // controller is disabled.
        Host.Click(go.gameObject);
        Assert.True(b.Vars.TutorialIsOver);
        Assert.Equal(100, b.Building.InfAboutBuildings[0]);
        Assert.Contains(Achievements.achievement_finish_tutorial, SlotFile(1));
        Host.Frame(Dt);
        Assert.All(tc.Podskazki, h => Assert.True(h == null));
        Assert.False(tc.enabled);
    }

    [Fact]
    public void TheCameraPansBySwipeAndEdgeButtonsWithinItsBorders()
    {
        Battle b = Level(2);
        Transform cam = b.Camera.transform;
        // The border is 15 minus half the view width at 1280 × 720 (5 × 1280 / 720 ≈ 8.89), so
        // about 6.11. The camera starts at the left border.
        float maxPos = 15f - 5f * 1280 / 720;
        Assert.Equal(-maxPos, cam.position.x, 3);
        Swipe(700, 400, 360);
        // Swiping 300 px left moves the camera right by 300 × 10 / 720 × 1.25 ≈ 5.21. The 800 px
        // swipe back would overshoot, so the camera stops at the left border.
        Assert.Equal(-maxPos + 300 * 10f / 720 * 1.25f, cam.position.x, 2);
        Swipe(400, 1200, 360);
        Assert.Equal(-maxPos, cam.position.x, 2);

        OptionsControlller opt = Find<OptionsControlller>("OptinosController");
        opt.SwipeCtrlChanged = false;
        opt.ButtonsCtrlChanged = true;
        // In button mode, holding near the right edge moves 20 × 1.25 = 25 units per second (5
        // units after 0.2 s) and shows inpF[1] until release. Five seconds later the camera is
        // clamped at the right border.
        Host.MouseDown(new Vector3(1200, 360, 0));
        Host.Run(0.2f);
        Assert.Equal(-maxPos + 0.2f * 20 * 1.25f, cam.position.x, 1);
        Assert.True(b.CameraScript.inpF[1].activeSelf);
        Host.Run(5f);
        Assert.Equal(maxPos, cam.position.x, 1);
        Host.MouseUp();
        Host.Frame(Dt);
        Assert.False(b.CameraScript.inpF[1].activeSelf);
        // Game over centres the camera at x = 0.
        b.Vars.GameIsOver = true;
        Host.Frame(Dt);
        Assert.Equal(0f, cam.position.x);
    }

    [Fact]
    public void TheTutorialPansToTheSpawnerAndBack()
    {
        Battle b = LoadBattle(0);
        // Starting from hint 5 with the spawner off, the tutorial turns the spawner on within 12 s
        // and reaches at least hint 6.
        b.Tutorial.PodskazkaNumber = 5;
        b.Spawner.gameObject.SetActive(false);
        Host.Run(12f);
        Assert.True(b.Spawner.gameObject.activeSelf);
        Assert.True(b.Tutorial.PodskazkaNumber >= 6);
        // Eighteen children go under the tutorial, with the continue arrow on child 17. From hint
        // 17, the tutorial ends within 12 s with the camera within 0.3 of the left border.
        for (int i = 0; i < 18; i++) Scenes.Obj("Hint" + i, b.Tutorial.transform);
        b.Tutorial.transform.GetChild(17).gameObject.AddComponent<TutoriakStrelki>().IsContGameBut = true;
        b.Tutorial.PodskazkaNumber = 17;
        Host.Run(12f);
        Assert.True(b.Vars.TutorialIsOver);
        Assert.InRange(b.Camera.transform.position.x, -15f + 5f * 1280 / 720 - 0.3f, -15f + 5f * 1280 / 720 + 0.3f);
    }

    WeatherController Weather(Battle b)
    {
        // Wind is a renamed copy of the rain prefab, so both carry the AudioSource and particles.
        // Both lists alternate rain and wind. cardinalsNums points entries 0–1 at West and 2–3 at
        // East, and all 29 probability slots are 100.
        WeatherController w = Scenes.Obj("Weather").AddComponent<WeatherController>();
        GameObject rain = Scenes.Obj("Rain");
        rain.AddComponent<AudioSource>();
        rain.AddComponent<ParticleSystem>().emissionRate = 3;
        GameObject wind = Scenes.Prefab((GameObject)Object.Instantiate(Scenes.Prefab(rain)));
        wind.name = "Wind";
        w.WeatherObgs = new[] { rain, wind, rain, wind };
        w.weathSounds = new[] { Scenes.Clip("rain", 30), Scenes.Clip("wind", 30), Scenes.Clip("rain", 30), Scenes.Clip("wind", 30) };
        w.cardinals = Scenes.Obj("Cardinals").transform;
        Scenes.Obj("West", w.cardinals, -10, 5);
        Scenes.Obj("East", w.cardinals, 10, 5);
        w.cardinalsNums = new[] { 0, 0, 1, 1 };
        w.rainProbability = Enumerable.Repeat(100, 29).ToArray();
        w.windProbability = Enumerable.Repeat(100, 29).ToArray();
        w.weathtypescount = 2;
        return w;
    }

    [Fact]
    public void WeatherComesByChanceFollowsTheSoundAndFades()
    {
        Battle b = Level(2);
        // Huge tower HP keeps the battle going for the whole run.
        b.PlayerTower.THP = b.EnemyTower.THP = 1e9f;
        // With sounds off, weather audio still plays but muted, at the GameSounds volume of 0.3.
        Find<OptionsControlller>("OptinosController").SoundsEnable = false;
        Find<GameSounds>("SoundsInGame").ASSSvol = 0.3f;
        Host.Seed(2); // its first roll brings rain and wind together
        Weather(b);
        Host.Run(21f);
        // Several rain clones can exist, so the last one found is checked.
        GameObject rain = Host.FindAll("Rain(Clone)").Last(), wind = Named("Wind(Clone)");
        Assert.NotNull(wind);
        Assert.True(rain.GetComponent<AudioSource>().isPlaying && rain.GetComponent<AudioSource>().mute);
        Assert.Equal(0.3f, rain.GetComponent<AudioSource>().volume);
        // Pausing stops the rain audio within two frames.
        b.Vars.pause = true;
        Host.Frames(2, Dt);
        Assert.False(rain.GetComponent<AudioSource>().isPlaying);
        b.Vars.pause = false;
        // After 170 more seconds, both weather objects have been destroyed.
        Host.Run(170f);
        Assert.True(rain == null && wind == null);
        b.Vars.pause = true;
        Host.Frame(Dt);
        b.Vars.pause = false;
        // With weather simulation off in the options, no rain appears over 200 s.
        Find<OptionsControlller>("OptinosController").WeatherSimulateEn = false;
        Host.Run(200f);
        Assert.Null(Named("Rain(Clone)"));
    }

    [Fact]
    public void TheScreenIsLetterboxedAndHudPinnedToItsEdges()
    {
        // On a 1920 × 1200 screen, r = 1920 / 1.8 / 1200 ≈ 0.889. That gives letterbox bars of (1
        // − 0.889) / 2 ≈ 0.056 at the top and bottom.
        Host.SetScreen(1920, 1200);
        Camera cam = Scenes.MainCamera();
        UIScaler box = cam.gameObject.AddComponent<UIScaler>();
        box.camRes = true;
        UIScaler corner = Scenes.Obj("Corner", cam.transform).AddComponent<UIScaler>();
        corner.transformPos = true;
        corner.Corner = UIScaler.corn.RightDown;
        UIScaler follow = Scenes.Obj("Follow", cam.transform).AddComponent<UIScaler>();
        follow.transformPos = true;
        follow.Corner = UIScaler.corn.RelativeAnotherObg;
        follow.axisChanged = UIScaler.axisCh.X;
        follow.RelativeObgect = Scenes.Obj("Anchor", x: 3f, y: 2f).transform;
        Host.Frames(2, Dt);
        float r = 1920 / 1.8f / 1200;
        Assert.Equal((1 - r) / 2, cam.rect.y, 4);
        Assert.Equal(r, cam.rect.height, 4);
        // delta is one bar's height in pixels (about 66). The corner is expected 5 px inside the
        // right edge, with the top-edge y mirrored to the bottom, hence −edge.y.
        int delta = (1200 - cam.pixelHeight) / 2;
        Vector3 edge = cam.ScreenToWorldPoint(new Vector3(1920 - 5, 1200 - 5 - delta, 0));
        Assert.Equal(edge.x, corner.transform.position.x, 3);
        Assert.Equal(-edge.y, corner.transform.position.y, 3);
        Assert.Equal(3f, follow.transform.position.x, 3);
        // Follow takes the anchor's x, which is 3. After 2.5 s it no longer moves when the anchor
        // is moved to 6.
        Host.Run(2.5f);
        follow.RelativeObgect.position = new Vector3(6, 0, 0);
        Host.Frame(Dt);
        Assert.Equal(3f, follow.transform.position.x, 3);
    }
}
