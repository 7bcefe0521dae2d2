/*
 * Tests of the save-slot screen, language choice, option controls, game audio, the analytics
 * session and how a battle's progress reaches the slot file. Each test writes slots through the
 * shared Save object and builds only the scene pieces it needs with Scenes and Builders. It then
 * steps the host frame by frame and checks object state and the slot lines that SlotFile reads
 * back. Progress leaves slot 1 selected again, so later Save writes in the same test go to slot 1.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Save slots, language, options, analytics, progress.
public class ProgressTests : Game
{
    /// <summary>
    /// Writes a slot's level, coins, crystals and spin date into whatToSave and saves them under
    /// that slot's path. It switches back to slot 1 afterwards because the other Save calls in
    /// these tests, and SlotFile(1), expect slot 1 to be the current path.
    /// </summary>
    void Progress(int slot, int level, int coins, int crystals, DateTime spin)
    {
        GlobalSave gs = Save;
        gs.ChangeDataPath(slot);
        gs.whatToSave[0] = level.ToString();
        gs.whatToSave[1] = coins.ToString();
        gs.whatToSave[50] = crystals.ToString();
        gs.whatToSave[51] = spin.Year.ToString();
        gs.whatToSave[52] = spin.Month.ToString();
        gs.whatToSave[53] = spin.Day.ToString();
        gs.Saving();
        gs.ChangeDataPath(1);
    }

    [Fact]
    public void SlotScreenShowsProgressAndEmptySlots()
    {
        Scenes.MainCamera();
        // Slot 2 gets level 4, 12345 coins and 20 crystals. Row 1 is expected to show the level as
        // 5 and the coins in thousands with one decimal (12.3k), while rows 0 and 2 keep the empty
        // label.
        Progress(2, 4, 12345, 20, DateTime.Now);
        SaveSlots s = Builders.SlotScreen(Scenes.Obj("Menu", active: false));
        s.gameObject.SetActive(true);
        Host.Frame(Dt);
        Assert.Equal(new[] { "5", "20", "12.3k" }, new[] { Builders.Label(s, 1, 0), Builders.Label(s, 1, 1), Builders.Label(s, 1, 2) });
        Assert.Equal("Emty", Builders.Label(s, 0, 0));
        Assert.Equal("Emty", Builders.Label(s, 2, 2));

        // Escape is expected to close the slot screen and reactivate the object held in mnPat.
        Host.Press(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.True(s.mnPat.activeSelf);
        Assert.False(s.gameObject.activeSelf);
    }

    [Fact]
    public void AnUntouchedSlotReadsPustoInRussian()
    {
        // Index 49 holds the language choice, and the language test below reads 1 back there after
        // Russian is picked, so an untouched slot is labelled in Russian.
        Save.whatToSave[49] = "1";
        Save.Saving();
        Save.ReadData();
        SaveSlots s = Builders.SlotScreen(Scenes.Obj("Menu"));
        s.gameObject.SetActive(true);
        Host.Frame(Dt);
        Assert.Equal("Пусто", Builders.Label(s, 2, 1));
    }

    [Fact]
    public void NewSaveSlotResetsTheSlotAndRefreshesTheScreen()
    {
        Scenes.MainCamera();
        Progress(2, 4, 12345, 20, DateTime.Now);
        SaveSlots s = Builders.SlotScreen(Scenes.Obj("Menu"));
        s.gameObject.SetActive(true);
        Host.Frame(Dt);
        s.gameObject.SetActive(false);
        GameObject panel = Scenes.Obj("NewGamePanel");
        // The last argument ties the button to slot 2. LMark points at the slot screen, which is
        // inactive at the click yet is still expected to reset its row 1 to the empty label.
        ButtonBehaviour b = Builders.Button(ButtonBehaviour.buttonType.newSaveSlot, panel.transform, 0, 0, 2);
        b.LMark = s.gameObject;
        Host.Frame(Dt);
        Host.Click(b.gameObject);
        // A new slot is expected to match the defaults file line for line.
        Assert.Equal(File.ReadAllLines(Scenes.DefaultsFile), SlotFile(2));
        Assert.Equal("Emty", Builders.Label(s, 1, 0));
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void StartHistoryLoadsTheSlotToTheMapOrOpensTheRoulette()
    {
        Scenes.MainCamera();
        // Slot 2 holds level 3 progress while slot 1 is left untouched, so the two startHistory
        // buttons take different branches.
        Progress(2, 3, 500, 20, DateTime.Now);
        GameObject panel = Scenes.Obj("Slots");
        Ruletka roulette = Builders.Roulette(RuletkaCard.CardType.Cristal, RuletkaCard.CardType.Coins);
        ButtonBehaviour slot2 = Builders.Button(ButtonBehaviour.buttonType.startHistory, panel.transform, -2, 0, 2);
        ButtonBehaviour slot1 = Builders.Button(ButtonBehaviour.buttonType.startHistory, panel.transform, 2, 0, 1);
        LoadScene loader = Builders.Loader("Intro");
        slot1.LMark = slot2.LMark = loader.gameObject;
        slot1.langOb = slot2.langOb = roulette.gameObject;
        Host.Frame(Dt);

        // An untouched slot opens the roulette held in langOb and hides the slot panel. The loader
        // stays off and no play starts.
        Host.Click(slot1.gameObject);
        Assert.True(roulette.gameObject.activeSelf);
        Assert.False(panel.activeSelf);
        Assert.False(Editor.PlayerIsPlaing);
        Assert.False(loader.gameObject.activeSelf);

        panel.SetActive(true);
        roulette.gameObject.SetActive(false);
        // A slot with progress sets the loader to Map and loads its data, so Save.GetInt(0) gives
        // the saved level 3. The scene change completes within two frames.
        Host.Click(slot2.gameObject);
        Assert.Equal("Map", loader.levelName);
        Assert.Equal(3, Save.GetInt(0));
        Host.Frames(2, Dt);
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void SwipesPickTheLanguageAndSelectSavesIt()
    {
        Scenes.MainCamera();
        GameObject picker = Scenes.Obj("Picker");
        LangChange lc = picker.AddComponent<LangChange>();
        lc.LanguageObegtcs = new[] { Scenes.Obj("English"), Scenes.Obj("Russian") };
        Scenes.Obj("EngFlag", picker.transform).AddComponent<SpriteRenderer>();
        Scenes.Obj("RusFlag", picker.transform).AddComponent<SpriteRenderer>();
        lc.pdskObgs = new[] { Scenes.Obj("SwipeHint") };
        Host.Frame(Dt);
        Assert.True(lc.LanguageObegtcs[0].activeSelf);

        // Swipe(700, 500) is a 200-unit leftward swipe and selects language 1. With only two
        // language objects a second leftward swipe wraps back to 0, and a rightward touch swipe
        // reaches 1 again. A tap or a 60-unit swipe leaves the choice unchanged.
        Swipe(700, 500);
        Assert.Equal(1, Editor.LangNum);
        Host.Frame(Dt);
        Assert.True(lc.LanguageObegtcs[1].activeSelf);
        Assert.False(lc.LanguageObegtcs[0].activeSelf);
        // After the first swipe the English flag is expected to be dimmed to this grey and the
        // swipe hint destroyed.
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 0.6f), picker.transform.GetChild(0).GetComponent<SpriteRenderer>().color);
        Assert.Null((UnityEngine.Object)GameObject.Find("SwipeHint"));
        Swipe(700, 500);
        Assert.Equal(0, Editor.LangNum);
        TouchSwipe(500, 700);
        Assert.Equal(1, Editor.LangNum);
        TouchTap(600);
        Assert.Equal(1, Editor.LangNum);
        Swipe(500, 560);
        Assert.Equal(1, Editor.LangNum);

        GameObject panels = Scenes.Obj("Panels");
        ButtonBehaviour select = Builders.Button(ButtonBehaviour.buttonType.selectLanguae, Scenes.Obj("Row", panels.transform).transform, 0, -3);
        select.LMark = Scenes.Obj("History", active: false);
        select.langOb = Scenes.Obj("MapPanel", active: false);
        Host.Frame(Dt);
        Host.Click(select.gameObject);
        Assert.Equal("1", SlotFile(1)[49]);
        Assert.Equal("Rus", Editor.GameLanguage);
        Assert.True(select.LMark.activeSelf);
        Assert.False(panels.activeSelf);
    }

    [Fact]
    public void LanguageControllerWritesItsLinesInTheGameLanguage()
    {
        LanguageController eng = Scenes.Text("Eng", null).gameObject.AddComponent<LanguageController>();
        eng.EngishText = new[] { "PLAY", "NOW" };
        eng.RusianText = new[] { "ИГРАТЬ" };
        Host.Frame(Dt);
        // English lines are joined with newlines. A controller created after LanguageChanging with
        // LangNum 1 writes the Russian lines instead.
        Assert.Equal("PLAY\nNOW", eng.GetComponent<TextMesh>().text);
        Editor.LangNum = 1;
        Editor.LanguageChanging();
        LanguageController rus = Scenes.Text("Rus", null).gameObject.AddComponent<LanguageController>();
        rus.EngishText = eng.EngishText;
        rus.RusianText = eng.RusianText;
        Host.Frame(Dt);
        Assert.Equal("ИГРАТЬ", rus.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void SlidersTogglesAndControlButtonsSetTheOptions()
    {
        Scenes.MainCamera();
        OptionsControlller opt = Find<OptionsControlller>("OptinosController");
        GameObject track = Scenes.Obj("Track");
        GameObject min = Scenes.Obj("Min", track.transform, -1.55f, 0);
        MySlider slider = Builders.Clickable<MySlider>("Handle", track.transform, 0, 0);
        slider.ValueText = Scenes.Text("Percent", track.transform, 0, 1);
        slider.Background = Scenes.Obj("Fill", track.transform).AddComponent<LineRenderer>();
        // With Min at -1.55 and a distance of 3.1, the track runs from -1.55 to 1.55, so the
        // handle starts at 0.
        slider.distance = 3.1f;
        slider.minValObg = min.transform;
        slider.targPerem = MySlider.TargetPeremennaia.CamSpeedChanging1;
        Host.Frame(Dt);
        Assert.Equal(0f, slider.transform.position.x, 3);

        Vector3 from = Camera.main.WorldToScreenPoint(slider.transform.position);
        Host.MouseDown(from);
        Host.Frame(Dt);
        // Dragging to x 0.93 gives (0.93 + 1.55) / 3.1 = 0.8, which shows up as camMoveSpeed1 0.8
        // and the label 80%.
        Host.MouseMove(Camera.main.WorldToScreenPoint(new Vector3(0.93f, 0, 0)));
        Host.Frames(3, Dt);
        Host.MouseUp();
        Host.Frame(Dt);
        Assert.Equal(0.8f, opt.camMoveSpeed1, 3);
        Assert.Equal("80%", slider.ValueText.text);
        Host.MouseDown(Camera.main.WorldToScreenPoint(slider.transform.position));
        Host.Frame(Dt);
        // Dragging far past the left end is expected to stop at 0.01, not 0.
        Host.MouseMove(Camera.main.WorldToScreenPoint(new Vector3(-9f, 0, 0)));
        Host.Frames(3, Dt);
        Host.MouseUp();
        Host.Frames(2, Dt);
        Assert.Equal(0.01f, opt.camMoveSpeed1, 3);

        MyToggle sounds = Builders.Clickable<MyToggle>("Sounds", null, 4, 0);
        sounds.WhatToEnable = MyToggle.WhToEn.SoundsInGame;
        Scenes.Obj("On", sounds.transform);
        MyToggle music = Builders.Clickable<MyToggle>("Music", null, 6, 0);
        music.WhatToEnable = MyToggle.WhToEn.MusicInGame;
        Scenes.Obj("On", music.transform);
        Host.Frame(Dt);
        // One click on each toggle turns sound and music off, mutes both audio sources and hides
        // the toggle's On child.
        Host.Click(sounds.gameObject);
        Host.Click(music.gameObject);
        Assert.False(opt.SoundsEnable);
        Assert.True(Find<AudioSource>("SoundsInGame").mute);
        Assert.True(Find<AudioSource>("MusicInGame").mute);
        Assert.False(sounds.transform.GetChild(0).gameObject.activeSelf);

        GameObject swipePanel = Scenes.Obj("SwipePanel"), buttonPanel = Scenes.Obj("ButtonPanel");
        MyToggle toButtons = Builders.Clickable<MyToggle>("UseButtons", swipePanel.transform, -4, -3);
        toButtons.WhatToEnable = MyToggle.WhToEn.SwipeControl;
        toButtons.obbToEnable = buttonPanel;
        MyToggle toSwipe = Builders.Clickable<MyToggle>("UseSwipe", buttonPanel.transform, -4, -3);
        toSwipe.WhatToEnable = MyToggle.WhToEn.ButtonControl;
        toSwipe.obbToEnable = swipePanel;
        // Before any click the button panel is expected to be hidden. Clicking UseButtons sets
        // ButtonsCtrlChanged only.
        Host.Frames(2, Dt);
        Assert.False(buttonPanel.activeSelf);
        Host.Click(toButtons.gameObject);
        Host.Frame(Dt);
        Assert.True(opt.ButtonsCtrlChanged);
        Assert.False(opt.SwipeCtrlChanged);
    }

    [Fact]
    public void GameSoundsAndMusicFollowTheirSettings()
    {
        MusicInGame music = Find<MusicInGame>("MusicInGame");
        AudioSource player = music.GetComponent<AudioSource>();
        int first = Array.IndexOf(music.MusicTracks, player.clip);
        Assert.True(player.isPlaying);
        // Once the first clip's length plus one second has passed, the player moves to the next
        // track, and the modulo wraps it to the start of MusicTracks.
        Host.Run(music.MusicTracks[first].length + 1);
        Assert.Same(music.MusicTracks[(first + 1) % music.MusicTracks.Length], player.clip);

        GameSounds sounds = Find<GameSounds>("SoundsInGame");
        AudioSource sfx = sounds.GetComponent<AudioSource>();
        sounds.ASSSvol = 0.6f;
        Host.Frame(Dt);
        // With ASSSvol at 0.6 the effects source plays at 0.5 in this scene. After sounds are
        // disabled and GameScene loads, it is expected to be muted at 0.6.
        Assert.Equal(0.5f, sfx.volume, 3);
        sounds.PlaySound(Scenes.Clip("click"), 0.7f);
        Assert.Equal("click", sfx.oneShots[sfx.oneShots.Count - 1].Key.name);
        Find<OptionsControlller>("OptinosController").SoundsEnable = false;
        Host.LoadScene("GameScene");
        Host.Frame(Dt);
        Assert.True(sfx.mute);
        Assert.Equal(0.6f, sfx.volume, 3);
    }

    [Fact]
    public void AnalyticsSessionRunsOutsideSceneZeroAndStopsOnQuit()
    {
        GoogleAnalyticsV3 gav = Find<GoogleAnalyticsV3>("gav3");
        Host.Frame(Dt);
        // No session runs in the first scene. Loading Map starts one, and the exit button stops it
        // and logs Quit.
        Assert.False(gav.sessionRunning);
        Host.LoadScene("Map");
        Host.Frame(Dt);
        Assert.True(gav.sessionRunning);
        Scenes.MainCamera();
        ButtonBehaviour exit = Builders.Button(ButtonBehaviour.buttonType.ExitButton, null, 0, 0, 1);
        exit.LMark = Scenes.Obj("ExitPrompt");
        exit.langOb = Scenes.Obj("Menu");
        Host.Frame(Dt);
        Host.Click(exit.gameObject);
        Assert.False(gav.sessionRunning);
        Assert.Contains("Quit", Host.Lines);
    }

    [Fact]
    public void ABattleReloadsTheSaveAndAWinIsSavedOnce()
    {
        // Slot 1 gets level 3, 500 coins and 30 crystals, plus 40 at index 170 and Russian at
        // index 49. The game then restarts and loads the map, so the battle reads these values
        // back.
        Progress(1, 3, 500, 30, DateTime.Now);
        Save.whatToSave[170] = "40";
        Save.whatToSave[49] = "1";
        Save.Saving();
        Start(3);
        Assert.Equal("Rus", Editor.GameLanguage);
        Host.LoadScene("Map");
        Host.Frame(Dt);
        Assert.Equal(3, Editor.maxLevel);
        Battle b = StartBattle();
        Assert.Equal(500, Editor.expRange);
        Assert.Equal(40, Editor.expRange2);
        Assert.Equal(30, Editor.cristals);
        Assert.True(b.Vars.TutorialIsOver);

        // Bringing the enemy tower to 0 HP with ExpCount set does not write the file: coins stay
        // 500 until gameFinished is raised. Then level 4 and 2500 are written, and a later change
        // to 9999 is not saved.
        b.EnemyTower.THP = 0;
        b.Vars.ExpCount = true;
        Editor.expRange = 2500;
        Editor.maxLevel = 4;
        Host.Frame(Dt);
        Assert.Equal("500", SlotFile(1)[1]);
        Editor.gameFinished = true;
        Host.Frame(Dt);
        Assert.Equal(new[] { "4", "2500" }, new[] { SlotFile(1)[0], SlotFile(1)[1] });
        Editor.expRange = 9999;
        Host.Frame(Dt);
        Assert.Equal("2500", SlotFile(1)[1]);
    }
}
