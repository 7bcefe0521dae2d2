/*
 * Checks slot save files: start-up copies the defaults file into three slots with slot one loaded,
 * a short slot is filled out to full length, and slots switch, save and reset independently.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The save files.
public class SaveTests : Game
{
    [Fact]
    public void StartMakesThreeSlotsFromTheDefaultsWithSlotOneActive()
    {
        string[] defaults = File.ReadAllLines(Scenes.DefaultsFile);
        for (int slot = 1; slot <= 3; slot++) Assert.Equal(defaults, SlotFile(slot));
        Assert.Equal(208, defaults.Length);
        Assert.Equal("15", defaults[50]);
        Assert.EndsWith("savedGames1.gd", Save.playerDataPath);
        Assert.Equal(defaults, Save.whatToSave);
    }

    [Fact]
    public void AShortSlotIsToppedUpAndKeepsItsOwnLines()
    {
        Host.Clear();
        Directory.CreateDirectory(Folder);
        File.WriteAllLines(Path.Combine(Folder, "savedGames2.gd"), new[] { "7", "4321" });
        Start(1);
        string[] slot2 = SlotFile(2);
        Assert.Equal(208, slot2.Length);
        Assert.Equal(new[] { "7", "4321" }, slot2.Take(2));
        Assert.Equal("15", slot2[50]);
        Assert.Equal("0", Save.whatToSave[0]);
    }

    [Fact]
    public void ChangeDataPathSwitchesAndResetSaveRestoresTheDefaults()
    {
        GlobalSave gs = Save;
        gs.ChangeDataPath(3);
        gs.whatToSave[1] = "999";
        gs.Saving();
        // Slot 3's 999 must stay out of slot 1; ResetSave then ReadData returns it to "0" in
        // memory and on disk.
        gs.ChangeDataPath(1);
        Assert.Equal("0", gs.GetInt(1).ToString());
        gs.ChangeDataPath(3);
        Assert.Equal(999, gs.GetInt(1));
        gs.ResetSave();
        gs.ReadData();
        Assert.Equal(0, gs.GetInt(1));
        Assert.Equal("0", SlotFile(3)[1]);
    }
}
