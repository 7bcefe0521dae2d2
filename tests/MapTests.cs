/*
 * Tests the map scene. Reached writes the highest reached level into save slot 0, saves and loads
 * the Map scene. Each test then builds LevelController, ReigionsChange, ModButton or
 * LevelsGraficChanger objects by hand and runs frames. It then checks which objects are active,
 * their colours and sprites, the loaded scene and the achievement IDs written to slot file 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Level map, regions, backgrounds.
public class MapTests : Game
{
    /// <summary>
    /// Saving happens before the scene loads and before any component under test is built, so their
    /// first frame sees the new level.
    /// </summary>
    void Reached(int maxLevel)
    {
        Save.whatToSave[0] = maxLevel.ToString();
        Save.Saving();
        Host.LoadScene("Map");
        Scenes.MainCamera();
    }
    int SavedAchievements(string id) { return SlotFile(1).Skip(68).Take(40).Count(v => v == id); }

    [Fact]
    public void MapShowsReachedLevelsAndReportsProgressOnce()
    {
        Reached(9);
        GameObject root = Scenes.Obj("MapRoot");
        GameObject map = Scenes.Obj("Map", root.transform);
        Transform levels = Scenes.Obj("Levels", map.transform).transform;
        // Thirty level marks start hidden, and levelMarks starts as an empty array with autoSearch
        // set, so the controller is expected to find the Level children itself. With level 9
        // reached, marks 0 to 9 show, mark 8 turns red and mark 9 stays white.
        for (int i = 0; i < 30; i++) Scenes.Obj("Level" + i, levels, active: false).AddComponent<SpriteRenderer>();
        LevelController lc = map.AddComponent<LevelController>();
        lc.autoSearch = true;
        lc.levelMarks = new GameObject[30];
        lc.load_mark = Scenes.Obj("Loader", active: false);
        Host.Frames(3, Dt);
        Assert.Equal(Enumerable.Range(0, 30).Select(i => i <= 9), lc.levelMarks.Select(m => m.activeSelf));
        Assert.Equal(Color.red, lc.levelMarks[8].GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, lc.levelMarks[9].GetComponent<SpriteRenderer>().color);
        // Over three frames, reaching 9 saves ACHIEVEMENT_ID_1 and ACHIEVEMENT_ID_2 exactly once
        // but not ID_3, and ID_2 is also sent to Play Games.
        Assert.Equal(1, SavedAchievements("ACHIEVEMENT_ID_1"));
        Assert.Equal(1, SavedAchievements("ACHIEVEMENT_ID_2"));
        Assert.Equal(0, SavedAchievements("ACHIEVEMENT_ID_3"));
        Assert.Contains("ACHIEVEMENT_ID_2", GooglePlayGames.PlayGamesPlatform.Achievements);

        // Escape shows the loader and hides MapRoot, the parent of the map.
        Host.Press(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.True(lc.load_mark.activeSelf);
        Assert.False(root.activeSelf);
    }

    /// <summary>
    /// Ready is child 0 and Go child 1, the order the countdown test reads by index.
    /// </summary>
    LevelController Counter()
    {
        TextMesh text = Scenes.Text("Counter", null);
        Scenes.Obj("Ready", text.transform);
        Scenes.Obj("Go", text.transform, active: false);
        LevelController lc = Scenes.Obj("StartCounter").AddComponent<LevelController>();
        lc.stcounter = true;
        lc.startCounter = text;
        return lc;
    }

    [Fact]
    public void StartCounterCountsDownOnlyForANewPlayer()
    {
        // With level 0 reached, the counter shows 2 after 0.7 seconds. By 3.2 seconds its text is
        // empty, Go shows and Ready hides.
        Reached(0);
        LevelController lc = Counter();
        Host.Run(0.7f);
        Assert.Equal("2", lc.startCounter.text);
        Host.Run(2.5f);
        Assert.Equal("", lc.startCounter.text);
        Assert.True(lc.startCounter.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(lc.startCounter.transform.GetChild(0).gameObject.activeSelf);

        // With level 3 reached, the counter is gone within two frames; == null is used because
        // UnityEngine.Object treats a destroyed object as equal to null.
        Reached(3);
        lc = Counter();
        Host.Frames(2, Dt);
        Assert.True(lc.startCounter == null);
    }

    /// <summary>
    /// The region object starts hidden with a Conquered child, and its clickable button starts
    /// black; myOpenLevel and myLastLevel are compared with the reached level.
    /// </summary>
    ReigionsChange Region(string name, int open, int last, GameObject main, float x)
    {
        GameObject region = Scenes.Obj(name + "Region", active: false);
        Scenes.Obj("Conquered", region.transform).AddComponent<SpriteRenderer>();
        ReigionsChange r = Builders.Clickable<ReigionsChange>(name, main.transform, x, 0);
        r.gameObject.AddComponent<SpriteRenderer>().color = Color.black;
        r.MainMap = main;
        r.myRegion = region;
        r.myOpenLevel = open;
        r.myLastLevel = last;
        r.ConguredSprites = new[] { new Sprite("flag") };
        r.ConguredColor = Color.green;
        r.achiveCodeId = name + "_CONQUEROR";
        r.podskaski = new GameObject[0];
        return r;
    }

    [Fact]
    public void RegionsOpenAndAreConqueredByProgress()
    {
        Reached(9);
        GameObject main = Scenes.Obj("World");
        ReigionsChange europe = Region("EUROPE", 5, 8, main, -3);
        ReigionsChange asia = Region("ASIA", 12, 16, main, 3);
        ReigionsChange africa = Region("AFRICA", 5, 12, main, 6);
        // With level 9 reached, Africa (5 to 12) is open but unfinished and becomes fully
        // transparent. Asia (opens at 12) stays black. Europe (5 to 8) turns green, gets the flag
        // and saves EUROPE_CONQUEROR once.
        Host.Frames(3, Dt);
        Assert.Equal(new Color(0, 0, 0, 0), africa.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.black, asia.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.green, europe.GetComponent<SpriteRenderer>().color);
        Assert.Equal("flag", europe.myRegion.transform.FindChild("Conquered").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, SavedAchievements("EUROPE_CONQUEROR"));
        Assert.Equal(0, SavedAchievements("ASIA_CONQUEROR"));

        // A click on locked Asia leaves the world map shown; a click on Europe hides it and shows
        // Europe's region.
        Host.Click(asia.gameObject);
        Assert.True(main.activeSelf);
        Host.Click(europe.gameObject);
        Assert.False(main.activeSelf);
        Assert.True(europe.myRegion.activeSelf);
    }

    [Fact]
    public void ANewPlayerGetsRegionHintsAndEscapeOnTheFirstRegion()
    {
        // For a new player the first hint hides and the second shows; the region click swaps them
        // back and opens the region.
        Reached(0);
        GameObject main = Scenes.Obj("World");
        ReigionsChange first = Region("NEWBIE", 0, 0, main, 0);
        first.podskaski = new[] { Scenes.Obj("TapHint"), Scenes.Obj("RegionHint", active: false) };
        Host.Frames(3, Dt);
        Assert.False(first.podskaski[0].activeSelf);
        Assert.True(first.podskaski[1].activeSelf);
        Host.Click(first.gameObject);
        Assert.True(first.podskaski[0].activeSelf);
        Assert.False(first.podskaski[1].activeSelf);
        Assert.True(first.myRegion.activeSelf);

        // With the world shown and the region hidden, Escape swaps them.
        main.SetActive(true);
        first.myRegion.SetActive(false);
        Host.Press(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.False(main.activeSelf);
        Assert.True(first.myRegion.activeSelf);

        Reached(2);
        main = Scenes.Obj("World");
        first = Region("NEWBIE", 0, 0, main, 0);
        // Region always sets podskaski to an empty array, so the hints are added here and the
        // first one is kept. With level 2 reached, the test expects it destroyed within three
        // frames.
        GameObject hint = first.podskaski.Length == 0 ? (first.podskaski = new[] { Scenes.Obj("TapHint"), Scenes.Obj("RegionHint") })[0] : null;
        Host.Frames(3, Dt);
        Assert.True(hint == null);
    }

    [Fact]
    public void ModeButtonStartsTheModeAtLevelTwo()
    {
        Reached(3);
        ModButton god = Builders.Clickable<ModButton>("Hard", null, 0, 0);
        god.modename = "GOD";
        god.loadm = Builders.Loader("GameScene").gameObject;
        // Paused music is expected to play again within two frames. The GOD button then sets level
        // 2 and the mode, and loads GameScene through its loader.
        Find<AudioSource>("MusicInGame").Pause();
        Host.Frames(2, Dt);
        Assert.True(Find<AudioSource>("MusicInGame").isPlaying);
        Host.Click(god.gameObject);
        Assert.Equal(2, Editor.CurrentLevel);
        Assert.Equal("GOD", Editor.modchanged);
        Assert.Equal("GameScene", Application.loadedLevelName);
    }

    [Fact]
    public void BackgroundsFollowTheLevel()
    {
        Battle b = StartBattle();
        Sprite[] fons1 = Enumerable.Range(0, 7).Select(i => new Sprite("back" + i)).ToArray();
        Sprite[] fons2 = Enumerable.Range(0, 7).Select(i => new Sprite("front" + i)).ToArray();
        // Each pair is a level and the index shared by the back and front sprite arrays; for
        // example, level 2 uses back6 and front6. Back2 shows only for levels 0 and 1.
        int[,] expected = { { 0, 0 }, { 1, 0 }, { 2, 6 }, { 3, 3 }, { 5, 3 }, { 8, 1 }, { 12, 2 }, { 14, 0 }, { 16, 3 }, { 17, 6 }, { 21, 4 }, { 23, 5 }, { 25, 3 }, { 27, 6 } };
        for (int i = 0; i < expected.GetLength(0); i++)
        {
            // A new changer is built for each level with gameFinished set, and one frame later
            // gameFinished is expected to be cleared.
            Editor.CurrentLevel = expected[i, 0];
            Editor.gameFinished = true;
            LevelsGraficChanger g = Scenes.Obj("Backgrounds").AddComponent<LevelsGraficChanger>();
            g.FonsSprites1 = fons1;
            g.FonsSprites2 = fons2;
            g.FonsObgs1 = new[] { Scenes.Obj("Back").AddComponent<SpriteRenderer>(), Scenes.Obj("Back2", active: false).AddComponent<SpriteRenderer>() };
            g.FonsObgs2 = new[] { Scenes.Obj("Front").AddComponent<SpriteRenderer>() };
            Host.Frame(Dt);
            Assert.Equal("back" + expected[i, 1], g.FonsObgs1[0].sprite.name);
            Assert.Equal("front" + expected[i, 1], g.FonsObgs2[0].sprite.name);
            Assert.Equal(expected[i, 0] < 2, g.FonsObgs1[1].gameObject.activeSelf);
            Assert.False(Editor.gameFinished);
        }
    }
}
