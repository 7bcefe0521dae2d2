/*
 * Tests Play Games achievements and sign-in, Appodeal rewarded videos through the Reclam
 * component, and the shop's priced packs. Tests build their objects with the Scenes and Builders
 * helpers, step frames and click through Host, and then check live fields and the slot-1 save file
 * read back with SlotFile. Videos are counted from the lines Host records, so Shown is the number
 * played so far. Ad and AdLoader give each Reclam its two messages, which the tests look up by
 * their clone names.
 */
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Achievements and sign-in, rewarded ads, the shop.
public class ServicesTests : Game
{
    [Fact]
    public void SavedAchievementsAreResentAfterSignInAndNewOnesSavedOnce()
    {
        Save.whatToSave[68] = "A"; Save.whatToSave[69] = "B"; Save.Saving();
        Start(1);
        Assert.Equal(new[] { "A", "B" }, PlayGamesPlatform.Achievements);
        Achieves ach = Find<Achieves>("Achivements");
        ach.SetAchivInMyGame("C");
        ach.SetAchivInMyGame("C");
        Assert.Equal(new[] { "A", "B", "C", "0" }, SlotFile(1).Skip(68).Take(4));
        Assert.Equal(new[] { "A", "B", "C" }, PlayGamesPlatform.Achievements);
    }

    [Fact]
    public void ARefusedSignInShowsTheErrorAndReportsNothing()
    {
        Fresh(1);
        PlayGamesPlatform.SignInWorks = false;
        Camera cam = Scenes.MainCamera();
        Scenes.Controllers(1);
        Host.Frame(Dt);
        GameObject error = GameObject.Find("Sign-in error(Clone)");
        // The error must sit at the world height of screen row 720 minus 35, checked to three
        // decimals.
        Assert.Equal(cam.ScreenToWorldPoint(new Vector3(640, 720 - 35, 0)).y, error.transform.position.y, 3);
        Find<Achieves>("Achivements").SetAchivInMyGame("D");
        Assert.Equal("D", SlotFile(1)[68]);
        Assert.Empty(PlayGamesPlatform.Achievements);
        Assert.False(Find<Achieves>("Achivements").ShowLeadBord("LEADERBOARD_GOD_ID"));
    }

    /// <summary>
    /// Builds a clickable Reclam named after its type; after a refused click the tests find its
    /// messages as "No video yet(Clone)" or "Bonus already on(Clone)".
    /// </summary>
    static Reclam Ad(Reclam.reclTp type, Transform parent, float x, float y)
    {
        Reclam r = Builders.Clickable<Reclam>(type.ToString(), parent, x, y);
        r.myReclamType = type;
        r.ErMes = Scenes.Message("No video yet");
        r.ErMes2 = Scenes.Message("Bonus already on");
        r.erSPP = r.transform;
        return r;
    }
    /// <summary>
    /// A randomShower tagged ReclInit with autoReclLoad set; tests add one where a video must be
    /// ready before a click.
    /// </summary>
    static Reclam AdLoader()
    {
        Reclam init = Ad(Reclam.reclTp.randomShower, null, 20, 20);
        init.tag = "ReclInit";
        init.autoReclLoad = true;
        return init;
    }
    /// <summary>
    /// Tests compare this count before and after a click to tell whether a video played.
    /// </summary>
    static int Shown() { return Host.Lines.Count(l => l == "Appodeal: rewarded video shown"); }

    [Fact]
    public void RandomAdsShowForPlayersWhoBoughtNothing()
    {
        Save.whatToSave[0] = "2"; Save.Saving();
        // Each pass reinitialises the ad library so a video is loaded, then gives one fresh
        // randomShower a frame; over 400 tries the test accepts any count from 30 to 90.
        for (int i = 0; i < 400; i++)
        {
            Appodeal.initialize("key", 128);
            Reclam r = Ad(Reclam.reclTp.randomShower, null, 0, 0);
            Host.Frame(Dt);
            Object.Destroy(r.gameObject);
        }
        Assert.InRange(Shown(), 30, 90);
        // An empty purchs.gd in the save folder is enough to stop random showers: 100 more tries
        // add no videos.
        File.Create(Path.Combine(Folder, "purchs.gd")).Close();
        int shown = Shown();
        for (int i = 0; i < 100; i++) { Ad(Reclam.reclTp.randomShower, null, 0, 0); Host.Frame(Dt); }
        Assert.Equal(shown, Shown());
    }

    [Fact]
    public void TheLoaderKeepsAVideoReadyAcrossScenesAndAWatchedOneDoublesTheLevelsCoins()
    {
        Battle b = Level(3);
        Reclam init = AdLoader();
        // A stats counter on the win panel and an AdOffer holding the doubler; emptying the enemy
        // tower ends the level, and two frames let the loader get a video ready.
        FinalScoreCounter stats = ResultsTests.Counter(b.WinPanel.transform, true, null);
        GameObject offer = Scenes.Obj("AdOffer", b.WinPanel.transform);
        Reclam doubler = Ad(Reclam.reclTp.reclShowBut, offer.transform, 3, -3);
        doubler.FSCounter = stats.gameObject;
        b.Vars.PlExperience = 1000;
        int coins = Editor.expRange;
        b.EnemyTower.THP = 0;
        Host.Frames(2, Dt);
        Assert.True(Appodeal.isLoaded(128));
        // maxVals[4] is the level's coin reward; after the video it doubles and the coin total
        // ends at its earlier value plus twice the reward, so 500 coins and a 50 reward give 600.
        int reward = stats.maxVals[4];
        Host.Click(doubler.gameObject);
        Assert.Equal(1, Shown());
        Assert.Equal(reward * 2, stats.maxVals[4]);
        Assert.Equal(coins + reward * 2, Editor.expRange);
        Assert.False(offer.activeSelf);

        // A second click right after the watched video finds none loaded: "No video yet" appears,
        // the offer hides and the stats return; a frame later the loader has a video again and it
        // outlives loading Map.
        offer.SetActive(true);
        stats.gameObject.SetActive(false);
        Host.Click(doubler.gameObject);
        Assert.NotNull(GameObject.Find("No video yet(Clone)"));
        Assert.True(stats.gameObject.activeSelf && !offer.activeSelf);
        Host.Frame(Dt);
        Assert.True(Appodeal.isLoaded(128));
        Host.LoadScene("Map");
        Host.Frame(Dt);
        Assert.True(init != null);
    }

    [Fact]
    public void AWatchedVideoDoublesAModesCoinsOrAddsCoins()
    {
        Battle b = Level(2, "ENDLESS");
        AdLoader();
        // ENDLESS mode: the doubler sits on the results' recDubObg and points at a score mesh;
        // twenty totalLikls give a first coin amount in expRange2 after two frames.
        Reclam doubler = Ad(Reclam.reclTp.reclShowBut, b.Results.recDubObg.transform, 0, 0);
        doubler.FSCounter = b.Results.scoremeshs[3].gameObject;
        Editor.expRange2 = 0;
        b.Vars.totalLikls = 20;
        Host.Frames(2, Dt);
        int first = Editor.expRange2;
        b.Results.recDubObg.transform.position += new Vector3(0, 0, -1);
        Host.Frame(Dt);
        Host.Click(doubler.gameObject);
        Assert.Equal(2, b.Results.doubleMoney);
        Assert.True(Editor.expRange2 > first);
        Assert.Equal(Editor.expRange2.ToString(), SlotFile(1)[170]);

        Reclam adder = Ad(Reclam.reclTp.moneyAdder, b.Camera.transform.FindChild("HUD"), 6, -4);
        adder.addMonVall = 300;
        adder.transform.position += new Vector3(0, 0, -2);
        Host.Frames(3, Dt);
        Host.Click(adder.gameObject);
        Assert.NotNull(GameObject.Find("No video yet(Clone)"));
        Assert.Equal(Editor.expRange2.ToString(), SlotFile(1)[170]);
        Host.Click(adder.gameObject);
        Assert.Equal((Editor.expRange2 + 300).ToString(), SlotFile(1)[170]);
    }

    [Fact]
    public void AWatchedVideoPaysAHardModeWinAgainForItsOwnTime()
    {
        Battle b = Level(2, "GOD");
        AdLoader();
        Reclam doubler = Ad(Reclam.reclTp.reclShowBut, Scenes.Obj("AdOffer", b.Results.transform, 3, -3).transform, 0, 0);
        doubler.FSCounter = b.Results.scoremeshs[3].gameObject;
        int coins = Editor.expRange;
        b.Vars.PlExperience = 420; b.Vars.dopmin = 3; b.Vars.dopsec = 0;
        b.EnemyTower.THP = 0;
        Host.Frames(2, Dt);
        Assert.Equal(coins + 2720, Editor.expRange);
        doubler.transform.position += new Vector3(0, 0, -1);
        Host.Frame(Dt);
        Host.Click(doubler.gameObject);
        Assert.Equal(coins + 2 * 2720, Editor.expRange);
        Assert.Equal("180", SlotFile(1)[205]);
    }

    [Fact]
    public void BonusVideosGiveMagnetDoubleCoinsOrMoneyOnce()
    {
        Battle b = Level(2);
        AdLoader();
        Transform hud = b.Camera.transform.FindChild("HUD");
        b.Vars.bonusObg.transform.position += new Vector3(0, 0, -1);
        // Three bonusgeter buttons 3 units apart, all pointing at a holder Reclam of the same type
        // on the vars object; each click gets a freshly opened bonus window.
        Reclam[] bonus = Enumerable.Range(0, 3).Select(i => Ad(Reclam.reclTp.bonusgeter, b.Vars.bonusObg.transform, -3 + 3 * i, 0)).ToArray();
        Reclam holder = b.Vars.gameObject.AddComponent<Reclam>();
        holder.myReclamType = Reclam.reclTp.bonusgeter;
        for (int i = 0; i < 3; i++) { bonus[i].addMonVall = 100 + i; bonus[i].FSCounter = holder.gameObject; }
        Find<AudioSource>("MusicInGame").Pause();
        b.Vars.bonuswinactiv = true;
        Host.Frames(3, Dt);
        int money = b.Vars.PlMoney;
        foreach (Reclam r in bonus)
        {
            b.Vars.bonuswinactiv = true;
            Host.Frame(Dt);
            int shown = Shown();
            Host.Click(r.gameObject);
            // A click that plays no video is retried once, so the three buttons add three videos
            // in all.
            if (Shown() == shown) Host.Click(r.gameObject);
        }
        // Together the three give the magnet, double coins and 2000 money, and the paused game
        // music plays again.
        Assert.True(b.Vars.magnitActivated && b.Vars.doublecoinsact);
        Assert.Equal(money + 2000, b.Vars.PlMoney);
        Assert.True(Find<AudioSource>("MusicInGame").isPlaying);
        Assert.Equal(3, Shown());
        b.Vars.bonuswinactiv = true;
        Host.Frame(Dt);
        // Even with a video loaded again, a fourth bonus click is refused: no video plays and the
        // faded "Bonus already on" message shows.
        Appodeal.initialize("key", 128);
        Host.Click(bonus[0].gameObject);
        Assert.Equal(3, Shown());
        GameObject refused = GameObject.Find("Bonus already on(Clone)");
        Assert.True(refused.GetComponent<TextMesh>().color.a < 1);
    }

    [Fact]
    public void AVideoWinsBackTheRoulettesCutAndTheAdvancerHidesItsCounter()
    {
        Save.whatToSave[0] = "2"; Save.whatToSave[1] = "1000"; Save.Saving();
        Scenes.MainCamera();
        AdLoader();
        Ruletka r = Builders.Roulette(RuletkaCard.CardType.moneyDelitel);
        r.gameObject.SetActive(true);
        Save.whatToSave[57] = "1"; Save.Saving();
        Host.Frames(2, Dt);
        r.popitok = 1;
        Swipe(800, 600);
        Host.Run(8f);
        Assert.NotEqual("1000", SlotFile(1)[1]);
        Reclam winBack = r.valuesMeshs[9].transform.parent.GetComponent<Reclam>();
        Host.Click(winBack.gameObject);
        Assert.Equal("1000", SlotFile(1)[1]);
        Assert.False(winBack.gameObject.activeSelf);
        Host.Frame(Dt);
        Assert.Equal("Map", Application.loadedLevelName);

        Battle b = Level(3);
        FinalScoreCounter counter = ResultsTests.Counter(b.WinPanel.transform, true, Scenes.Obj("Next", active: false));
        Scenes.Obj("ReclAdvancers", counter.transform);
        // The advancer's click shows its AdOffer and hides the counter; once the counter and its
        // crystals object are active again, the next frame destroys the advancer and the counter's
        // ReclAdvancers child.
        Reclam advancer = Ad(Reclam.reclTp.ReclamAdnancer, b.WinPanel.transform, 4, 4);
        advancer.FSCounter = counter.gameObject;
        advancer.ErMes = Scenes.Obj("AdOffer", active: false);
        b.WinPanel.SetActive(true);
        Host.Frame(Dt);
        Host.Click(advancer.gameObject);
        Assert.True(advancer.ErMes.activeSelf && !counter.gameObject.activeSelf);
        counter.gameObject.SetActive(true);
        counter.cristalsObg.SetActive(true);
        Host.Frame(Dt);
        Assert.True(advancer == null);
        Assert.Null(counter.transform.FindChild("ReclAdvancers"));
    }

    /// <summary>
    /// Builds count buttons under a group named name, 3 units apart from x = -4, at y = 2 for Coins
    /// and -2 otherwise, each with Cost and Value texts and a SKU such as "coins_pack_1" for Coins
    /// and i = 1.
    /// </summary>
    GameObject Packs(Transform shop, string name, int count)
    {
        GameObject packs = Scenes.Obj(name, shop);
        for (int i = 0; i < count; i++)
        {
            DontaButton d = Builders.Clickable<DontaButton>(name + i, packs.transform, -4 + 3 * i, name == "Coins" ? 2 : -2);
            d.SKU = name.ToLower() + "_pack_" + i;
            Scenes.Text("Cost", d.transform);
            Scenes.Text("Value", d.transform);
        }
        return packs;
    }

    [Fact]
    public void ShopPacksArePricedByLanguageAndCreditedOnlyWhenPaid()
    {
        Scenes.MainCamera();
        GameObject shop = Scenes.Obj("Shop");
        DonatValsGen gen = shop.AddComponent<DonatValsGen>();
        Scenes.Lang(shop);
        // Two coin packs and one crystal pack; the generator writes each price and amount,
        // shortening 12345 to "12.3k" while 50 stays "50".
        gen.purchobgs = new[] { Packs(shop.transform, "Coins", 2).transform, Packs(shop.transform, "Crystals", 1).transform };
        gen.money_purchvalues = new[] { 12345, 50000 };
        gen.money_purchcosts_usa = new[] { 0.99f, 2.99f };
        gen.money_purchcosts_rus = new[] { 59f, 179f };
        gen.crist_purchvalues = new[] { 50 };
        gen.crist_purchcosts_usa = new[] { 1.99f };
        gen.crist_purchcosts_rus = new[] { 119f };
        ShoppingController sc = Scenes.Obj("ShopControl", tag: "shopcontrol").AddComponent<ShoppingController>();
        sc.cristalSKUs = new[] { "crystals_pack_0" };
        Host.Frames(2, Dt);
        Transform coin = gen.purchobgs[0].GetChild(0), crystal = gen.purchobgs[1].GetChild(0);
        Assert.Equal(new[] { "0.99$", "12.3k" }, new[] { coin.FindChild("Cost").GetComponent<TextMesh>().text, coin.FindChild("Value").GetComponent<TextMesh>().text });
        Assert.Equal(new[] { "1.99$", "50" }, new[] { crystal.FindChild("Cost").GetComponent<TextMesh>().text, crystal.FindChild("Value").GetComponent<TextMesh>().text });

        Host.Click(coin.gameObject);
        Assert.Equal(12345, Find<OptionsControlller>("OptinosController").donatprice);
        Assert.Equal(new[] { "0", "15" }, new[] { SlotFile(1)[1], SlotFile(1)[50] });
        Assert.False(File.Exists(Path.Combine(Folder, "purchs.gd")));
        Store.AnswerPaid(true);
        Host.Click(coin.gameObject);
        Host.Click(crystal.gameObject);
        Assert.Equal(new[] { "12345", "65" }, new[] { SlotFile(1)[1], SlotFile(1)[50] });
        Assert.True(File.Exists(Path.Combine(Folder, "purchs.gd")));

        // With LangNum 1 a copy of the shop shows rouble prices, so the first coin pack reads
        // "59руб.".
        Editor.LangNum = 1;
        Editor.LanguageChanging();
        DonatValsGen rus = ((GameObject)Object.Instantiate(shop)).GetComponent<DonatValsGen>();
        Host.Frames(2, Dt);
        Assert.Equal("59руб.", rus.purchobgs[0].GetChild(0).FindChild("Cost").GetComponent<TextMesh>().text);

        // A windowActivater button swaps windows: its click shows ErObERor and hides dobg.
        DontaButton swap = Builders.Clickable<DontaButton>("MorePacks", null, 6, 0);
        swap.windowActivater = true;
        swap.ErObERor = Scenes.Obj("CrystalWindow", active: false);
        swap.dobg = Scenes.Obj("CoinWindow");
        Host.Frame(Dt);
        Host.Click(swap.gameObject);
        Assert.True(swap.ErObERor.activeSelf && !swap.dobg.activeSelf);
    }
}
