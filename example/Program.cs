// The start: plays the engine's part for one battle. Usage: dotnet run --project example -- LEVEL SAVEFOLDER
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // int.Parse throws on a first argument that is not a whole number; with no arguments the
        // level is 1.
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        // Without a second argument each run gets a new folder under the temp path, the Guid in
        // "N" form giving 32 hex digits, so no earlier saves are read.
        string folder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "zombie-battle-" + Guid.NewGuid().ToString("N"));
        Scenes.Setup(folder, level);
        Host.Echo = false;
        // Setup must come first, since it registers GameScene, whose loader fills Scenes.Battle
        // read on the next line.
        Host.LoadScene("GameScene");
        Battle b = Scenes.Battle;
        Console.WriteLine("Level " + level + ", saves in " + folder);
        const float frame = 1f / 30f;
        // 300 seconds of 30 frames at 1/30 s each gives 9000 frames, five simulated minutes unless
        // a tower falls.
        for (int second = 1; second <= 300; second++)
        {
            for (int f = 0; f < 30; f++) Host.Frame(frame);
            foreach (GameObject tip in b.Spawner.warningsaboutskils)
                if (tip.activeInHierarchy) Host.Click(tip);
            // At seconds 3, 6, 9 and so on the zombie creator is clicked.
            if (second % 3 == 0) Host.Click(b.Creator.gameObject);
            Console.WriteLine(string.Format("{0,4}s clock {1,-6} money {2,-5} brains {3,-5} exp {4,-5} base {5,6:F0} tower {6,6:F0} zombies {7,2} humans {8,2}",
                second, b.Clock.text, b.Money.text, b.Brains.text, b.Experience.text, b.PlayerTower.THP, b.EnemyTower.THP,
                GameObject.FindGameObjectsWithTag("Zombie").Length, GameObject.FindGameObjectsWithTag("Human").Length));
            // The enemy tower is checked first, so when both fall in the same second the zombies'
            // win is the one reported.
            if (b.EnemyTower.THP <= 0) { Console.WriteLine("The zombies won: the humans' tower fell."); return 0; }
            if (b.PlayerTower.THP <= 0) { Console.WriteLine("The humans won: the zombies' base fell."); return 0; }
        }
        Console.WriteLine("Time is up: both towers stand.");
        return 0;
    }
}
