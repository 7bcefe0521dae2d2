/*
 * Drives the laboratory screen through ZombieUpgradeController. Lab builds a controller with its
 * marks, texts and six unit prefabs under a panel, and Button wires a LabButton to that
 * controller. Each test sets save slots, runs frames and clicks, then reads the controller's
 * fields, caption texts, played sounds and the lines of slot file 1. Lab stores the new controller
 * and panel in fields that Button reads, so a button always joins the controller built last; the
 * branch test builds two and restores the fields by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Kind = LabButton.BType;

// The laboratory.
public class LabTests : Game
{
    ZombieUpgradeController lab;
    GameObject panel;

    ZombieUpgradeController Lab(int type)
    {
        Scenes.MainCamera();
        panel = Scenes.Obj("LabPanel");
        ZombieUpgradeController z = lab = Scenes.Obj("Lab", panel.transform).AddComponent<ZombieUpgradeController>();
        z.TypeOfUpgredaer = type;
        // Type 2 gets ModeTypeUpgr 148 and every other type gets 171; the endless test expects the
        // controller to switch TypeOfUpgredaer to this value.
        z.ModeTypeUpgr = type == 2 ? 148 : 171;
        z.unitMarks = Enumerable.Range(0, 5).Select(i => new Sprite("unit" + i)).ToArray();
        z.OpneCosts = new[] { 0, 0, 10, 20, 30 };
        z.BlockObject = Scenes.Obj("Lock");
        z.unitMarkObgect = Scenes.Obj("Portrait").AddComponent<SpriteRenderer>();
        z.ScoresMesh = new[] { Scenes.Text("Coins", null), Scenes.Text("Crystals", null), Scenes.Text("Level", null) };
        Scenes.Lang(z.ScoresMesh[2].gameObject);
        z.currentCharacteristic = new int[4];
        z.stCurCh = new[] { 8, 3, 2, 1, 2, 2, 9, 1, 1, 1, 1, 1, 3, 3, 3, 3, 4, 4, 4, 4 };
        z.upgrLevels = new int[5];
        z.upgrCosts = new[] { 1000, 1500, 2000, 3000, 4000, 5000, 12000 };
        z.achCID = Enumerable.Range(0, 5).Select(i => "OPEN_" + i).ToArray();
        z.achCID2 = Enumerable.Range(0, 5).Select(i => "UPGRADE_" + i).ToArray();
        z.UpgrCharMeshs = Enumerable.Range(0, 4).Select(i => Scenes.Text("Stat" + i, null)).ToArray();
        z.UpgrPrefabs = Enumerable.Range(0, 6).Select(i => UnitPrefab(type, i)).ToArray();
        z.Infs = Enumerable.Range(0, 5).Select(i => Scenes.Obj("Info" + i)).ToArray();
        z.marks = Enumerable.Range(0, 4).Select(i => Scenes.Obj("Marks" + i)).ToArray();
        // Each of the four Marks holders gets twenty children, while HpMarks and the other mark
        // arrays start as twenty nulls. The tests count active entries in HpMarks after frames
        // run, so the controller is expected to fill these arrays itself.
        foreach (GameObject m in z.marks) for (int i = 0; i < 20; i++) Scenes.Obj("Mark" + i, m.transform);
        z.HpMarks = new GameObject[20]; z.SpeedMarks = new GameObject[20]; z.DamageMarks = new GameObject[20]; z.AtackSpeedMarks = new GameObject[20];
        return z;
    }
    /// <summary>
    /// Type 2 puts a ZombieBehaviour with stats and progress coefficients on every prefab; any
    /// other type gives slots 2 and 4 a CharacteristicChanger, slot 5 a Poison and the rest an
    /// Expl.
    /// </summary>
    static GameObject UnitPrefab(int type, int i)
    {
        GameObject go = Scenes.Prefab(Scenes.Obj("LabUnit" + i));
        if (type == 2)
        {
            ZombieBehaviour zb = go.AddComponent<ZombieBehaviour>();
            zb.progresKoeficents = new[] { 10f, 2f, 0.1f, 0.1f };
            zb.MyHP = 120; zb.Speed = 1.2f; zb.Yron = 15; zb.atacSpeed = 1;
        }
        else if (i == 2 || i == 4)
        {
            CharacteristicChanger cc = go.AddComponent<CharacteristicChanger>();
            cc.UC = new[] { 1f, 0.25f };
            cc.ChangerDuration = 6;
        }
        else if (i == 5) go.AddComponent<Poison>().poisoinDuration = 4;
        else go.AddComponent<Expl>().upgrKoefs = new[] { 0.1f, 10f, 0.5f, 1f };
        return go;
    }
    /// <summary>
    /// The button sits at x on row −3 under the current panel and is tied to the controller in the
    /// lab field; labSounds are ordered upgrade then refused, which Played counts by clip name.
    /// </summary>
    LabButton Button(Kind kind, float x, int delta = 0)
    {
        LabButton b = Builders.Clickable<LabButton>(kind.ToString() + x, panel.transform, x, -3);
        b.ButType = kind;
        b.delta = delta;
        b.ZomUpgrControl = lab;
        b.labSounds = new[] { Scenes.Clip("upgrade"), Scenes.Clip("refused") };
        b.ZombieOpenCost = Scenes.Text("Caption", b.transform);
        Scenes.Lang(b.ZombieOpenCost.gameObject);
        Scenes.Obj("PriceIcon", b.transform);
        return b;
    }
    /// <summary>
    /// Reads slot file 1 again on each call and returns the lines at the given indices, so it sees
    /// only what the last save wrote.
    /// </summary>
    string[] Slots(params int[] slots) { string[] f = SlotFile(1); return slots.Select(i => f[i]).ToArray(); }
    /// <summary>
    /// Counts one-shot plays of the named clip on the SoundsInGame source since the test began.
    /// </summary>
    static int Played(string clip) { return Find<AudioSource>("SoundsInGame").oneShots.Count(s => s.Key.name == clip); }

    [Fact]
    public void UnitsAreShownAndUpgradedWithCoinsUpToTheTopLevel()
    {
        // With 30000 coins the seven costs add up to 1000 + 1500 + 2000 + 3000 + 4000 + 5000 +
        // 12000 = 28500, so every step is paid and 1500 coins remain after the seventh click.
        Save.whatToSave[1] = "30000"; Save.whatToSave[2] = "1"; Save.Saving();
        Lab(2);
        LabButton up = Button(Kind.upgrade, 0);
        Host.Frames(2, Dt);
        // Coins show shortened as 30k; the crystal count of 15 is not set by this test.
        Assert.Equal(new[] { "30k", "15", "LEVEL 1" }, lab.ScoresMesh.Select(m => m.text));
        Assert.Equal(new[] { "130", "1.2", "15", "1" }, lab.UpgrCharMeshs.Select(m => m.text));
        Assert.Equal(9, lab.HpMarks.Count(m => m.activeSelf));
        Assert.False(lab.BlockObject.activeSelf);
        Assert.Equal("UPGRADE 1k", up.ZombieOpenCost.text);
        Assert.Equal("unit0", lab.unitMarkObgect.sprite.name);

        Host.Click(up.gameObject);
        // One click takes 1000 coins (30000 to 29000) and moves slot 58 to 3; the next six clicks
        // raise it one at a time to 9.
        Assert.Equal(new[] { "29000", "2", "3" }, Slots(1, 2, 58));
        Assert.Equal(new[] { 10, 3, 2, 1 }, lab.currentCharacteristic);
        Assert.Equal(1, Played("upgrade"));
        for (int i = 0; i < 6; i++) Host.Click(up.gameObject);
        // At level 9 the caption reads MAX LEVEL, an eighth click plays the refused sound, and
        // UPGRADE_0 stays in the slot file only once.
        Assert.Equal(9, lab.upgrLevels[0]);
        Assert.Equal("MAX LEVEL", up.ZombieOpenCost.text);
        Assert.Equal(new[] { "1500", "9" }, Slots(1, 58));
        Assert.Equal(1, SlotFile(1).Count(v => v == "UPGRADE_0"));
        Host.Click(up.gameObject);
        Assert.Equal(1, Played("refused"));
        Assert.Equal(1, SlotFile(1).Count(v => v == "UPGRADE_0"));
    }

    [Fact]
    public void InEndlessTheLabUsesTheRunsCoinsLevelsAndPoints()
    {
        Editor.modchanged = "ENDLESS";
        // The endless run keeps its own values in slots 170, 195 and 148; one upgrade takes 2000
        // of its 2500 coins, and slots 195 and 148 each rise by one.
        Save.whatToSave[170] = "2500"; Save.whatToSave[195] = "4"; Save.whatToSave[148] = "2"; Save.Saving();
        Lab(2);
        LabButton up = Button(Kind.upgrade, 0);
        Host.Frames(2, Dt);
        Assert.Equal(148, lab.TypeOfUpgredaer);
        Assert.Equal(new[] { "2.5k", "LEVEL 3" }, new[] { lab.ScoresMesh[0].text, lab.ScoresMesh[2].text });
        Assert.Equal(10, lab.currentCharacteristic[0]);
        Host.Click(up.gameObject);
        Assert.Equal(new[] { "500", "5", "3" }, Slots(170, 195, 148));
    }

    [Fact]
    public void ArrowsMoveTheSelectionAndLocksOpenForCrystals()
    {
        // 500 coins are below the first cost of 1000, so the upgrade click on unit 0 is refused.
        Save.whatToSave[1] = "500"; Save.whatToSave[10] = "2"; Save.Saving();
        Lab(2);
        LabButton up = Button(Kind.upgrade, 0), left = Button(Kind.strelki, -3, -1), right = Button(Kind.strelki, 3, 1), lockButton = Button(Kind.zamok, 6);
        AboutWimActivator about = Scenes.Obj("About", lockButton.transform).AddComponent<AboutWimActivator>();
        about.actobg = Scenes.Obj("AboutUnit", active: false);
        about.deactobg = Scenes.Obj("Stats");
        Host.Frame(Dt);
        // Left on unit 0 leaves the selection at 0; two rights then reach unit 2, whose OpneCosts
        // entry of 10 shows on the lock caption.
        Host.Click(left.gameObject);
        Assert.Equal(0, lab.ExperimentalUnitNumber);
        Host.Click(up.gameObject);
        Assert.Equal(1, Played("refused"));
        Host.Click(right.gameObject);
        Host.Click(right.gameObject);
        Assert.Equal(2, lab.ExperimentalUnitNumber);
        Assert.Equal(new[] { 3, 1, 1, 1 }, lab.currentCharacteristic);
        Assert.True(lab.BlockObject.activeSelf && lab.Infs[2].activeSelf && !lab.Infs[0].activeSelf);
        Assert.Equal("10", lockButton.ZombieOpenCost.text);
        // Opening unit 2 spends 10 of the 15 crystals, leaving 5 in slot 50. It also sets slot 22
        // to 1 and saves OPEN_2.
        Host.Click(lockButton.gameObject);
        Assert.Equal(new[] { "5", "1" }, Slots(50, 22));
        Assert.Contains("OPEN_2", SlotFile(1));
        Assert.False(lab.BlockObject.activeSelf);
        // On the next unit the lock click opens the About panel under the lock button instead of
        // spending, so slot 50 stays at 5.
        Host.Click(right.gameObject);
        Host.Click(lockButton.gameObject);
        Assert.True(about.actobg.activeSelf && !about.deactobg.activeSelf);
        Assert.Equal("5", SlotFile(1)[50]);
    }

    [Fact]
    public void TheBranchChangerOpensTheOtherBranchAndEscapeGoesBack()
    {
        // Slot 50 set to 9 shows up as the second controller's crystals, so both branches read
        // coins and crystals from the same save slots.
        Save.whatToSave[1] = "700"; Save.whatToSave[50] = "9"; Save.Saving();
        Lab(2);
        GameObject unitsPanel = panel;
        ZombieUpgradeController units = lab;
        // Lab overwrites the panel and lab fields, so they are put back to the units branch before
        // Button wires the changer to it.
        Lab(25);
        GameObject powersPanel = panel;
        powersPanel.SetActive(false);
        panel = unitsPanel;
        lab = units;
        LabButton change = Button(Kind.otraslChanger, 8, 1);
        change.Otrasl = powersPanel;
        change.Load_M = Scenes.Obj("Loader", active: false);
        Host.Frame(Dt);
        Host.Click(change.gameObject);
        Assert.True(powersPanel.activeSelf && !unitsPanel.activeSelf);
        ZombieUpgradeController powers = powersPanel.GetComponentInChildren<ZombieUpgradeController>();
        Assert.Equal(new[] { 700, 9 }, new[] { powers.coins, powers.cristals });
        // For a non-2 type, unit 2 carries a CharacteristicChanger; the test expects dash and
        // percentage texts after one frame with these characteristics.
        powers.ExperimentalUnitNumber = 2;
        powers.currentCharacteristic = new[] { 3, 1, 3, 1 };
        Host.Frame(Dt);
        Assert.Equal(new[] { "8", "-", "100%", "-" }, powers.UpgrCharMeshs.Select(m => m.text));

        // With delta 1, Escape closes the units panel; with delta 0 and the button moved out of
        // the panel, Escape instead shows the loader.
        unitsPanel.SetActive(true);
        Host.Press(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.False(unitsPanel.activeSelf);
        change.delta = 0;
        change.transform.parent = null;
        Host.Press(KeyCode.Escape);
        Host.Frame(Dt);
        Assert.True(change.Load_M.activeSelf);
    }
}
