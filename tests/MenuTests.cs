/*
 * Tests the intro, story, menu and helper components outside battle. Each test builds the
 * component with Scenes and Builders, runs frames or seconds with Host, and clicks or presses
 * keys. It then checks active flags, texts, the editor's level and mode, the loaded scene and the
 * lines the host logs for URLs, movies and platform calls. Intro and Story are shared builders,
 * and a story can be parented under an intro. The battle tests start from GameScene through
 * StartBattle, while the controller test rebuilds the engine with Fresh and a hand-written save.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Button = ButtonBehaviour.buttonType;

// Intro, loading, menu buttons, controllers, snow, links, sharing.
public class MenuTests : Game
{
    /// <summary>
    /// Comic is child 0 and NoSave child 1; the menu handed back through menu is lm and starts
    /// hidden.
    /// </summary>
    StartScene Intro(out GameObject menu)
    {
        GameObject go = Scenes.Obj("Intro");
        go.AddComponent<AudioSource>().clip = Scenes.Clip("intro", 60);
        Scenes.Obj("Comic", go.transform);
        Scenes.Obj("NoSave", go.transform, active: false);
        StartScene s = go.AddComponent<StartScene>();
        s.lm = menu = Scenes.Obj("Menu", active: false);
        return s;
    }

    [Fact]
    public void IntroPlaysItsSoundThenOpensTheMenu()
    {
        GameObject menu;
        StartScene s = Intro(out menu);
        // The sound still plays at 3.2 seconds. By 35.2 seconds the menu is shown and the intro
        // object is hidden.
        Host.Run(3.2f);
        Assert.True(s.GetComponent<AudioSource>().isPlaying);
        Host.Run(32f);
        Assert.True(menu.activeSelf);
        Assert.False(s.gameObject.activeSelf);
    }

    [Fact]
    public void IntroWithoutASaveShowsItsSecondChild()
    {
        // Fresh resets the engine without building controllers, and deleting slot file 1 leaves
        // the intro with no save. After 35.5 seconds the intro shows NoSave and hides Comic
        // instead of opening the menu.
        Fresh(1);
        File.Delete(Path.Combine(Folder, "savedGames1.gd"));
        GameObject menu;
        StartScene s = Intro(out menu);
        Host.Run(35.5f);
        Assert.False(menu.activeSelf);
        Assert.True(s.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(s.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void IntroWithLm2OpensTheMenuThatFitsTheControllers()
    {
        GameObject menu;
        StartScene s = Intro(out menu);
        // With lm2 set before the first frame, the ordinary menu still opens in one frame and lm2
        // stays hidden.
        s.lm2 = Scenes.Obj("FirstRun", active: false);
        Host.Frame(Dt);
        Assert.True(menu.activeSelf);
        Assert.False(s.lm2.activeSelf);
    }

    History Story(Transform parent, string eng, string rus)
    {
        TextMesh text = Scenes.Text("Story", parent);
        Scenes.Lang(text.gameObject);
        text.gameObject.AddComponent<AudioSource>();
        History h = text.gameObject.AddComponent<History>();
        h.textToWrite = eng;
        h.textToWriteRus = rus;
        h.textwritespeed = 0.12f;
        h.clickSound = Scenes.Clip("click", 0.05f);
        h.lmarker = Scenes.Obj("Next", active: false);
        return h;
    }

    [Fact]
    public void HistoryTypesTheStoryInTheGameLanguageThenMovesOn()
    {
        History h = Story(null, "Hi*yo", "Привет");
        // At 0.12 seconds per character, 0.45 seconds types three characters: H, i and the
        // asterisk, which comes out as a newline. Another 0.4 seconds finishes Hi\nyo.
        Host.Run(0.45f);
        Assert.Equal("Hi\n", h.GetComponent<TextMesh>().text);
        Assert.Equal("click", h.GetComponent<AudioSource>().clip.name);
        Host.Run(0.4f);
        Assert.Equal("Hi\nyo", h.GetComponent<TextMesh>().text);
        // A frame with timeScale 0 runs in between. The marker is still hidden 1.5 seconds later
        // and shows 0.7 seconds after that.
        Time.timeScale = 0;
        Host.Frame(Dt);
        Time.timeScale = 1;
        Host.Run(1.5f);
        Assert.False(h.lmarker.activeSelf);
        Host.Run(0.7f);
        Assert.True(h.lmarker.activeSelf);

        Object.Destroy(h.gameObject);
        // With LangNum 1 the story types textToWriteRus. When parented under an intro, the intro
        // has opened its menu after three seconds. onelang keeps the English text whatever the
        // language.
        Editor.LangNum = 1;
        Editor.LanguageChanging();
        GameObject menu;
        StartScene intro = Intro(out menu);
        History rus = Story(intro.transform, "Hi", "Да");
        Host.Run(3f);
        Assert.Equal("Да", rus.GetComponent<TextMesh>().text);
        Assert.True(menu.activeSelf);
        History one = Story(null, "Hi", "Да");
        one.onelang = true;
        Host.Run(1f);
        Assert.Equal("Hi", one.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void ComicMoviePlaysThenItsMarkerShows()
    {
        HistoryController hc = Scenes.Obj("Comics").AddComponent<HistoryController>();
        hc.LM = Scenes.Obj("Marker", active: false);
        Host.Frame(Dt);
        // The comic logs a full-screen movie request that input can cancel, and its marker shows
        // by 0.6 seconds.
        Assert.Contains("PlayFullScreenMovie ComicsHistory.mp4 CancelOnInput", Host.Lines);
        Host.Run(0.6f);
        Assert.True(hc.LM.activeSelf);
    }

    [Fact]
    public void LoaderSpinsUntilTheSceneIsLoaded()
    {
        // Activating the loader loads Map in one frame and turns its spinner child to 3 degrees
        // about z, checked to three decimals.
        LoadScene l = Builders.Loader("Map");
        Transform spinner = l.transform.GetChild(0);
        l.gameObject.SetActive(true);
        Host.Frame(Dt);
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.Equal(3f, spinner.localEulerAngles.z, 3);
    }

    [Fact]
    public void NextLevelAndRestartButtonsReloadTheBattle()
    {
        // restartBut with last argument 1 moves on to level 2, sets gameFinished and builds a new
        // battle. With 0 it clears the pause, plays the music again and reloads the same level 2.
        Battle b = StartBattle();
        ButtonBehaviour next = Builders.Button(Button.restartBut, b.WinPanel.transform.parent, 0, 0, 1);
        Host.Frame(Dt);
        Host.Click(next.gameObject);
        Assert.Equal(2, Editor.CurrentLevel);
        Assert.True(Editor.gameFinished);
        Assert.NotSame(b, Scenes.Battle);

        b = StartBattle();
        ButtonBehaviour restart = Builders.Button(Button.restartBut, b.WinPanel.transform.parent, 0, 0, 0);
        b.Vars.pause = true;
        Find<AudioSource>("MusicInGame").Pause();
        Host.Frame(Dt);
        Host.Click(restart.gameObject);
        Assert.False(b.Vars.pause);
        Assert.True(Find<AudioSource>("MusicInGame").isPlaying);
        Assert.NotSame(b, Scenes.Battle);
        Assert.Equal(2, Editor.CurrentLevel);
    }

    [Fact]
    public void MenuButtonsOpenTheirPanels()
    {
        Scenes.MainCamera();
        GameObject panel = Scenes.Obj("Panel"), inner = Scenes.Obj("Inner", panel.transform);
        GameObject target = Scenes.Obj("Target", active: false), other = Scenes.Obj("Other", active: false);
        Editor.modchanged = "GOD";
        // Every button shares target as LMark and other as langOb. OpenMenu shows target and
        // clears the GOD mode. Map hides panel, the grandparent of the map button. Lab sets
        // gameFinished. Options shows target and hides inner, its own parent. New game shows other
        // and hides target.
        ButtonBehaviour open = Builders.Button(Button.OpenMenu, null, -6, 3, 1001);
        ButtonBehaviour map = Builders.Button(Button.goToMapButton, inner.transform, -4, 3, -1);
        ButtonBehaviour lab = Builders.Button(Button.goToLabButton, null, -2, 3, 0);
        ButtonBehaviour options = Builders.Button(Button.optionsButton, inner.transform, 0, 3, 1);
        ButtonBehaviour newGame = Builders.Button(Button.new_Game, null, 2, 3);
        foreach (ButtonBehaviour b in new[] { open, map, lab, options, newGame }) { b.LMark = target; b.langOb = other; }
        Host.Frame(Dt);

        Host.Click(open.gameObject);
        Assert.True(target.activeSelf);
        Assert.Equal("", Editor.modchanged);
        Host.Click(map.gameObject);
        Assert.False(panel.activeSelf);
        panel.SetActive(true);
        Host.Click(lab.gameObject);
        Assert.True(Editor.gameFinished);
        Host.Click(options.gameObject);
        Assert.True(target.activeSelf);
        Assert.False(inner.activeSelf);
        inner.SetActive(true);
        Host.Click(newGame.gameObject);
        Assert.True(other.activeSelf);
        Assert.False(target.activeSelf);
        // With target hidden, Escape shows it again and hides inner.
        target.SetActive(false);
        Host.Press(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.True(target.activeSelf);
        Assert.False(inner.activeSelf);
    }

    [Fact]
    public void StartGameButtonPicksTheLevelAndShowsTheLoader()
    {
        Scenes.MainCamera();
        // With level 29 reached and the endless mode set, the play click gives level 28, an empty
        // mode and a GameScene load.
        Save.whatToSave[0] = "29";
        Save.Saving();
        Editor.modchanged = "ENDLESS";
        ButtonBehaviour play = Builders.Button(Button.StartGameButton, null, 0, 0);
        play.searchLevelTL = true;
        play.LMark = Builders.Loader("GameScene").gameObject;
        Host.Frame(Dt);
        Host.Click(play.gameObject);
        Assert.Equal(28, Editor.CurrentLevel);
        Assert.Equal("", Editor.modchanged);
        Assert.Equal("GameScene", Application.loadedLevelName);
    }

    [Fact]
    public void ExitPromptTogglesWithEscapeAndAClick()
    {
        Scenes.MainCamera();
        ButtonBehaviour exit = Builders.Button(Button.ExitButton, null, 0, 0, 0);
        exit.LMark = Scenes.Obj("Prompt", active: false);
        exit.langOb = Scenes.Obj("Menu");
        Host.Frame(Dt);
        // Escape opens the prompt and hides the menu, the click closes it again, and no Quit line
        // is logged.
        Host.Press(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.True(exit.LMark.activeSelf);
        Assert.False(exit.langOb.activeSelf);
        Host.Click(exit.gameObject);
        Assert.False(exit.LMark.activeSelf);
        Assert.True(exit.langOb.activeSelf);
        Assert.DoesNotContain("Quit", Host.Lines);
    }

    [Fact]
    public void ShowAchievementsOpensTheScreenOrTheError()
    {
        Scenes.MainCamera();
        ButtonBehaviour show = Builders.Button(Button.showAchives, null, 0, 0);
        Host.Frame(Dt);
        Host.Click(show.gameObject);
        Assert.Contains("Play Games: achievements screen", Host.Lines);
        // After sign-in fails, the same click instantiates the sign-in error prefab, found by its
        // (Clone) name.
        GooglePlayGames.PlayGamesPlatform.SignInWorks = false;
        Social.localUser.Authenticate(ok => { });
        Host.Click(show.gameObject);
        Assert.NotNull(GameObject.Find("Sign-in error(Clone)"));
    }

    [Fact]
    public void ControllersAreMadeFromPrefabsAndTheMenuFollowsProgress()
    {
        // Fresh builds nothing, so the save is written by hand with level 2 and 12345 coins before
        // Controllers(0) builds the controllers. Each tagged controller is then copied into a
        // prefab for the creator.
        Fresh(0);
        Directory.CreateDirectory(Folder);
        File.WriteAllLines(Path.Combine(Folder, "savedGames1.gd"), new[] { "2", "12345" });
        Scenes.Controllers(0);
        string[] tags = { "GlobalSave", "levelEditor", "OptinosController", "SoundsInGame", "MusicInGame", "Achivements", "gav3" };
        GameObject[] prefabs = tags.Select(t => Host.MakePrefab(GameObject.FindGameObjectWithTag(t))).ToArray();
        ControlersCreater cc = Scenes.Obj("Creator").AddComponent<ControlersCreater>();
        cc.ControllersToCreate = prefabs;
        cc.ControllersTags = tags;
        cc.LCtrls = new[] { Scenes.Obj("NewPlayer", active: false), Scenes.Obj("Continue", active: false), Scenes.Obj("Playing", active: false), Scenes.Obj("Map", active: false) };
        cc.valuesObgs = new[] { Scenes.Text("Coins", null), Scenes.Text("Crystals", null) };
        // With the editor prefab marked as playing and level 2 saved, the first LCtrls entry stays
        // hidden, the other three show, and 12345 coins read 12.3k.
        Editor_PlayerIsPlaing(prefabs[1]);
        Host.Frames(3, Dt);
        foreach (string t in tags) Assert.NotNull(GameObject.FindGameObjectWithTag(t));
        Assert.True(Find<AudioSource>("MusicInGame").isPlaying);
        Assert.Equal(new[] { false, true, true, true }, cc.LCtrls.Select(o => o.activeSelf));
        Assert.Equal("12.3k", cc.valuesObgs[0].text);
        Assert.Equal("15", cc.valuesObgs[1].text);
        // The analytics session is expected to keep running across the Map scene load.
        GoogleAnalyticsV3 gav = Find<GoogleAnalyticsV3>("gav3");
        Host.LoadScene("Map");
        Host.Frame(Dt);
        Assert.True(gav.sessionRunning);
    }
    static void Editor_PlayerIsPlaing(GameObject editorPrefab) { editorPrefab.GetComponent<LevelsEditor>().PlayerIsPlaing = true; }

    [Fact]
    public void SnowDensityFollowsTapsAndItsColourFollowsSwipes()
    {
        GameObject snow = Scenes.Obj("Snow");
        SnowGenerator sg = snow.AddComponent<SnowGenerator>();
        sg.ps = Scenes.Obj("Flakes", snow.transform).AddComponent<ParticleSystem>();
        sg.ps.startColor = new Color(0.5f, 0.5f, 0.5f);
        sg.minemis = 290; sg.maxemis = 295;
        sg.MyColors = new[] { new Color(0.5f, 0.5f, 0.5f), Color.white };
        sg.MyColorsEnd = new[] { new Color(0.5f, 0.5f, 0.5f), Color.white };
        sg.coef = 3f; sg.colorChangeDelta = 0.01f; sg.scprocent = 0.2f;
        Host.Frame(Dt);
        // Emission starts between minemis 290 and maxemis 295.
        Assert.InRange(sg.ps.emissionRate, 290, 295);
        // Two taps at x 1000 raise maxemis by 5 each, from 295 to 305; a tap at x 100 leaves
        // minemis at 290.
        Host.Click(new Vector3(1000, 300, 0));
        Host.Click(new Vector3(1000, 300, 0));
        Assert.Equal(305f, sg.maxemis);
        Host.Click(new Vector3(100, 300, 0));
        Assert.Equal(290f, sg.minemis);
        // A mouse swipe from 900 to 500 drives the start colour toward white within a second. A
        // touch swipe the same way plus a touch tap at 100 bring red below 0.7, with minemis still
        // at 290. Loading GameScene then hides the flakes.
        Swipe(900, 500);
        Host.Run(1f);
        Assert.True(sg.ps.startColor.r > 0.9f);
        TouchSwipe(900, 500);
        Host.Run(1f);
        TouchTap(100);
        Host.Run(1f);
        Assert.Equal(290f, sg.minemis);
        Assert.True(sg.ps.startColor.r < 0.7f);
        Host.LoadScene("GameScene");
        Host.Frame(Dt);
        Assert.False(sg.ps.gameObject.activeSelf);
    }

    [Fact]
    public void AboutPanelsOpenLinksAndSwapWithEscape()
    {
        Scenes.MainCamera();
        AboutWimActivator about = Builders.Clickable<AboutWimActivator>("About", null, 0, 0);
        about.URLToLoad = "https://example.org/about";
        about.actobg = Scenes.Obj("AboutPanel", active: false);
        about.deactobg = Scenes.Obj("MainPanel");
        about.rechangengs = true;
        about.escapeen = true;
        about.myrechnames = new[] { Scenes.Text("Open", null), Scenes.Text("Close", null) };
        Host.Frame(Dt);
        // GameObject.Find only returns active objects, so these checks show which panel is active.
        // The click logs the URL, swaps to AboutPanel and hides the first caption; Escape swaps
        // back.
        Host.Click(about.gameObject);
        Assert.Contains("OpenURL https://example.org/about", Host.Lines);
        Assert.True(GameObject.Find("AboutPanel") != null && GameObject.Find("MainPanel") == null);
        Assert.False(about.myrechnames[0].gameObject.activeSelf);
        Host.Press(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.True(GameObject.Find("MainPanel") != null && GameObject.Find("AboutPanel") == null);
    }

    [Fact]
    public void ShareBuildsTheIntentAndRateOpensTheStoreOnce()
    {
        // Level 5 opens the fourth tip window with warningwin set; the rate button is placed
        // inside the tip at z −2.
        Start(5);
        Host.LoadScene("GameScene");
        Host.Frames(3, Dt);
        GameObject tip = Scenes.Battle.Spawner.warningsaboutskils[3];
        Assert.True(Scenes.Battle.Vars.warningwin && tip.activeSelf);
        SharingRating rate = Builders.Clickable<SharingRating>("Rate", tip.transform, 0, 0);
        rate.transform.position = new Vector3(rate.transform.position.x, rate.transform.position.y, -2);
        rate.rate = true;
        rate.body = "https://example.org/game";
        rate.destrob = tip;
        Find<AudioSource>("MusicInGame").Pause();
        Host.Frame(Dt);
        // The first rate click opens the URL, writes voits.gd, clears warningwin, hides the tip
        // and resumes the music. A second click with another destrob opens the URL again but hides
        // neither object, leaving two OpenURL lines.
        Host.Click(rate.gameObject);
        Assert.Contains("OpenURL https://example.org/game", Host.Lines);
        Assert.True(File.Exists(Path.Combine(Folder, "voits.gd")));
        Assert.False(Scenes.Battle.Vars.warningwin);
        Assert.False(tip.activeSelf);
        Assert.True(Find<AudioSource>("MusicInGame").isPlaying);
        tip.SetActive(true);
        rate.destrob = Scenes.Obj("Unused");
        Host.Click(rate.gameObject);
        Assert.True(rate.destrob.activeSelf && tip.activeSelf);
        Assert.Equal(2, Host.Lines.Count(l => l == "OpenURL https://example.org/game"));

        SharingRating share = Builders.Clickable<SharingRating>("Share", null, 5, 3);
        share.share = true;
        Host.Frame(Dt);
        Host.Click(share.gameObject);
        // Share logs a startActivity call on the current activity.
        Assert.Contains(Host.Lines, l => l.StartsWith("com.unity3d.player.UnityPlayer.currentActivity.startActivity"));
    }
}
