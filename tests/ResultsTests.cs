/*
 * Tests of what the end of a battle pays and shows: the level result counters, the chest roll, the
 * history totals, hard-mode time brackets with the best time and leaderboard, and endless-mode
 * wave pay and wipe. Counter builds a FinalScoreCounter with the children these tests read. Win
 * plays a level 3 win with 1000 experience, 2 crystals and 1:30 of time. SavedAchievements counts
 * the achievement ids in slot 1's file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Level results, hard and endless results, leaderboards.
public class ResultsTests : Game
{
    /// <summary>
    /// The Animator starts disabled so a test can see the click that enables it. The coin and
    /// crystal objects start hidden, each with a Value text, and eight stat labels are stacked one
    /// unit apart.
    /// </summary>
    internal static FinalScoreCounter Counter(Transform parent, bool isStats, GameObject stats)
    {
        FinalScoreCounter f = Builders.Clickable<FinalScoreCounter>(isStats ? "Stats" : "Chest", parent, 0, 0);
        f.IsStats = isStats;
        f.Stats = stats;
        f.gameObject.AddComponent<Animator>().enabled = false;
        f.coinsObg = Scenes.Obj("Coins", f.transform, active: false);
        f.cristalsObg = Scenes.Obj("Crystals", f.transform, active: false);
        Scenes.Text("Value", f.coinsObg.transform);
        Scenes.Text("Value", f.cristalsObg.transform);
        f.maxVals = new int[6];
        f.values = new int[6];
        f.statsValues = Enumerable.Range(0, 8).Select(i => Scenes.Text("Stat" + i, f.transform, 0, i)).ToArray();
        return f;
    }
    FinalScoreCounter Win(int maxLevel, out Battle b)
    {
        b = Level(3);
        Editor.maxLevel = maxLevel;
        FinalScoreCounter f = Counter(b.WinPanel.transform, true, null);
        Counter(b.ReplayPanel.transform, true, null);
        b.Vars.PlExperience = 1000; b.Vars.Cristals = 2; b.Vars.MinsInGame = 1; b.Vars.SecondsInGame = 30;
        b.EnemyTower.THP = 0;
        Host.Frames(2, Dt);
        return f;
    }
    int SavedAchievements() { return SlotFile(1).Skip(68).Take(40).Count(v => v.StartsWith("ACHIEVEMENT_ID_")); }

    [Fact]
    public void TheNewestLevelsStatsCountUpRewardUnlockAndGiveAchievements()
    {
        Battle b;
        int coins = Editor.expRange;
        FinalScoreCounter f = Win(3, out b);
        // Win sets 1 minute and 30 seconds, so secondsLeft is 90 and the reward is 1000 + 900 =
        // 1900. The reward is added to the coins, and winning level 3 at maxLevel 3 unlocks level
        // 4.
        float secondsLeft = b.Vars.MinsInGame * 60 + Mathf.Round(b.Vars.SecondsInGame);
        Assert.Equal(4, Editor.maxLevel);
        Assert.Equal(1000 + (int)secondsLeft * 10, f.maxVals[4]);
        Assert.Equal(coins + f.maxVals[4], Editor.expRange);
        Assert.Equal(2, f.maxVals[5]);
        Assert.True(b.Vars.ExpCount);
        Host.Run(3f);
        Assert.Equal("+1k", f.statsValues[0].text);
        Assert.Equal("+0", f.statsValues[6].text);
        // After 3 seconds the counters are partway through (+1k experience, +0 reward). A click
        // jumps to the final values, +1.9k from 1900 / 100 = 19, then / 10, and grants five
        // achievements that one more second does not add to.
        Host.Click(f.gameObject);
        Assert.Equal("+" + (f.maxVals[4] / 100 / 10f) + "k", f.statsValues[6].text);
        Assert.Equal("+2", f.statsValues[7].text);
        Assert.Equal(5, SavedAchievements());
        Host.Run(1f);
        Assert.Equal(5, SavedAchievements());
    }

    [Fact]
    public void AReplayEarnsAHundredthTimesTheLevel()
    {
        Battle b;
        FinalScoreCounter f = b_Replay(out b);
        // A replay below maxLevel pays RoundToInt(1900 / 100) * 4 = 76, unlocks nothing and saves
        // no achievements.
        Assert.Equal(Mathf.RoundToInt((1000 + (60 + 30) * 10) / 100f) * 4, b.ReplayPanel.GetComponentInChildren<FinalScoreCounter>().maxVals[4]);
        Assert.Equal(5, Editor.maxLevel);
        Assert.Equal(0, SavedAchievements());
    }
    FinalScoreCounter b_Replay(out Battle b) { return Win(5, out b); }

    [Fact]
    public void TheChestRollsCoinsOrCrystalsThenOpensTheStats()
    {
        Battle b = Level(3);
        FinalScoreCounter stats = Counter(b.WinPanel.transform, true, null);
        stats.gameObject.SetActive(false);
        FinalScoreCounter chest = Counter(b.WinPanel.transform, false, stats.gameObject);
        FinalScoreCounter intro = Counter(b.WinPanel.transform, true, chest.gameObject);
        chest.gameObject.SetActive(false);
        b.WinPanel.SetActive(true);
        // A click 0.5 s after the panel opens is ignored. After 2.1 s the intro counter destroys
        // itself and activates the chest.
        Host.Run(0.5f);
        Host.Click(intro.gameObject);
        Assert.False(chest.gameObject.activeSelf);
        Host.Run(1.6f);
        Host.Click(intro.gameObject);
        Assert.True(chest.gameObject.activeSelf);
        Assert.True(intro == null);
        Host.Click(chest.gameObject);
        Assert.True(chest.GetComponent<Animator>().enabled);
        int coins = chest.MaxCoins, crystals = chest.MaxCristals;
        // The roll gives 500 to 7500 coins in steps of 100 or 1 to 4 crystals, never both. The
        // wait grows with the amount: 1000 coins needs 10 * 0.25 + 2.5 = 5 s before the chest is
        // gone and the stats show the same amounts.
        Assert.True((coins >= 500 && coins <= 7500 && coins % 100 == 0 && crystals == 0) || (crystals >= 1 && crystals <= 4 && coins == 0));
        Host.Run(crystals * 1.1f + coins / 100 * 0.25f + 2.5f);
        Assert.True(chest == null);
        Assert.True(stats.gameObject.activeSelf);
        Assert.Equal(new[] { coins, crystals }, new[] { stats.MaxCoins, stats.MaxCristals });
    }

    [Fact]
    public void IntroStatsShowAfterEightSecondsAndHistoryShowsTheSavedTotals()
    {
        Battle b = Level(3);
        GameObject next = Scenes.Obj("Next", active: false);
        Counter(b.WinPanel.transform, true, next);
        b.WinPanel.SetActive(true);
        // The next object appears between 8.8 and 9.2 seconds after the win panel opens.
        Host.Run(8.8f);
        Assert.False(next.activeSelf);
        Host.Run(0.4f);
        Assert.True(next.activeSelf);

        Save.whatToSave[1] = "12345"; Save.whatToSave[170] = "700"; Save.whatToSave[50] = "21";
        foreach (string mode in new[] { "", "ENDLESS" })
        {
            // In normal mode History shows the coins from index 1 (12345 as 12.3k) and opens panel
            // 4. In ENDLESS it shows index 170 and opens panel 6. Both modes show the crystals
            // from index 50.
            Editor.modchanged = mode;
            History h = Scenes.Obj("Totals").AddComponent<History>();
            h.valsMehs = Enumerable.Range(0, 7).Select(i => Scenes.Text("Total" + i, Scenes.Obj("Panel" + i, active: i < 2).transform)).ToArray();
            Host.Frames(2, Dt);
            Assert.True(h.valsMehs[mode == "" ? 4 : 6].transform.parent.gameObject.activeSelf);
            Assert.Equal(mode == "" ? "12.3k" : "700", h.valsMehs[0].text);
            Assert.Equal("21", h.valsMehs[1].text);
            Object.Destroy(h.gameObject);
        }
    }

    [Fact]
    public void AHardModeWinIsPaidByItsTimeBracketAndTheBestTimeKept()
    {
        Battle b = Level(2, "GOD");
        int coins = Editor.expRange, crystals = Editor.cristals;
        b.Vars.PlExperience = 50; b.Vars.Cristals = 3;
        // 1 min 39.99 s rounds to 100 s, shown as 01:40. This bracket pays 3000 on top of the 200
        // bonus and the 50 earned, and 100 becomes both the saved best at index 205 and the GOD
        // leaderboard score.
        b.Vars.dopmin = 1; b.Vars.dopsec = 39.99f;
        b.EnemyTower.THP = 0;
        Host.Frames(2, Dt);
        Assert.Equal(coins + 50 + 20 * 10 + 3000, Editor.expRange);
        Assert.Equal(crystals + 3, Editor.cristals);
        Assert.Equal("100", SlotFile(1)[205]);
        Assert.Contains(new System.Collections.Generic.KeyValuePair<string, long>("LEADERBOARD_GOD_ID", 100), GooglePlayGames.PlayGamesPlatform.Scores);
        Assert.Equal("Coins for speed: 3k\\nBonus coins: 200\\nCoins from game: 50\\nTOTAL COINS: 3.2k\\nTOTAL CRISTALS: 3".Replace("\\n", "\n"), b.Results.scoremeshs[5].text);
        Assert.Equal(new[] { "01:40", "01:40" }, new[] { b.Results.scoremeshs[0].text, b.Results.scoremeshs[6].text });

        b = Level(2, "GOD");
        // A slower 2:30 run shows its own time but keeps 100 as the best. A 2000-minute run is
        // paid only its 70 earned coins.
        b.Vars.dopmin = 2; b.Vars.dopsec = 30;
        b.EnemyTower.THP = 0;
        Host.Frames(2, Dt);
        Assert.Equal("100", SlotFile(1)[205]);
        Assert.Equal(new[] { "01:40", "02:30" }, new[] { b.Results.scoremeshs[0].text, b.Results.scoremeshs[6].text });
        b = Level(2, "GOD");
        coins = Editor.expRange;
        b.Vars.PlExperience = 70;
        b.Vars.dopmin = 2000;
        b.EnemyTower.THP = 0;
        Host.Frames(2, Dt);
        Assert.Equal(coins + 70, Editor.expRange);

        ModButton board = Builders.Clickable<ModButton>("Board", b.Results.transform, 5, 2);
        board.boardShower = true;
        board.transform.position += new Vector3(0, 0, -1);
        Host.Frame(Dt);
        Host.Click(board.gameObject);
        Assert.Contains("Play Games: leaderboard LEADERBOARD_GOD_ID", Host.Lines);
    }

    [Fact]
    public void AnEndlessWaveIsPaidPerKillAndALostRunIsWiped()
    {
        Save.whatToSave[168] = "1"; Save.whatToSave[206] = "30"; Save.whatToSave[207] = "1000"; Save.whatToSave[150] = "4";
        Save.Saving();
        Battle b = Level(3, "ENDLESS");
        LeaderBordController lb = b.Results;
        Editor.expRange2 = 0;
        b.Vars.PlExperience = 10; b.Vars.Cristals = 2;
        int crystals = Editor.cristals;
        b.Vars.totalLikls = (int)b.Vars.wavekil;
        Host.Frames(2, Dt);
        Assert.Equal(4, Editor.CurrentLevel);
        // The per-kill pay must lie between 4000 / 30 / 10 * 10 - 10 = 120 and 8000 / 25 + 10 =
        // 330. The 25 kills pay 10 + 25 times that amount.
        Assert.InRange(lb.dopmoneyendless, 4000 / 30 / 10 * 10 - 10, 8000 / 25 + 10);
        Assert.Equal(10 + 25 * lb.dopmoneyendless, Editor.expRange2);
        Assert.Equal(crystals + 2, Editor.cristals);
        Assert.Equal(lb.TotalKills(2).ToString(), SlotFile(1)[206]);
        Assert.StartsWith("Experienced waves: 2\nKills: \n -Current wave: 25\n -All waves: " + lb.TotalKills(2), lb.scoremeshs[8].text);
        // TotalKills(n) is expected to exceed the current total by 0, 20, 45 and 80 for n = 0 to
        // 3.
        Assert.Equal(new[] { 0, 20, 45, 80 }, new[] { 0, 1, 2, 3 }.Select(n => lb.TotalKills(n) - b.Vars.totalLikls));

        ButtonBehaviour restart = Builders.Button(ButtonBehaviour.buttonType.restartBut, b.Camera.transform.FindChild("HUD"), 7, -4, 2000);
        restart.LMark = lb.gameObject;
        b.Vars.GameIsOver = b.Vars.PlayerWin = false;
        Host.Frame(Dt);
        crystals = Editor.cristals;
        // Restarting after a loss sets indices 150 and 207 to 0 and 199 to 2, clears expRange2,
        // leaves crystals unchanged and builds a new battle.
        Host.Click(restart.gameObject);
        Assert.Equal(new[] { "0", "2", "0" }, new[] { SlotFile(1)[150], SlotFile(1)[199], SlotFile(1)[207] });
        Assert.Equal(0, Editor.expRange2);
        Assert.Equal(crystals, Editor.cristals);
        Assert.NotSame(b, Scenes.Battle);
    }

    [Fact]
    public void ALostEndlessRunShowsItsSummary()
    {
        Battle b = Level(2, "ENDLESS");
        b.PlayerTower.THP = 0;
        Host.Frames(3, Dt);
        Assert.True(b.Results.scoremeshs[3].gameObject.activeSelf && b.Results.scoremeshs[8].gameObject.activeSelf);
        Assert.Equal("YOUR ARMY DEFEATED!\nExperienced waves: 0\nSlain enemies: 0", b.Results.scoremeshs[8].text);
    }
}
