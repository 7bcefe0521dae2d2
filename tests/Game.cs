// Shared start for the tests: a fresh engine, save folder and plug-in stand-ins for each test.
using System;
using System.IO;
using AppodealAds.Unity.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "zombie-tests-" + Guid.NewGuid().ToString("N"));

    protected Game() { Start(1); }

    /// <summary>A fresh engine with the persistent controllers for this level, started for one frame.</summary>
    protected void Start(int level)
    {
        Fresh(level);
        Scenes.Controllers(level);
        Host.Frame(1f / 30f);
    }

    /// <summary>A fresh engine and plug-in stand-ins with nothing built yet.</summary>
    protected void Fresh(int level)
    {
        Scenes.Setup(Folder, level);
        Host.Echo = false;
        PlayGamesPlatform.Reset();
        Appodeal.Reset();
        Store.AnswerPaid(false);
    }

    /// <summary>A fresh engine at this level with the example's battle scene loaded, not yet run.</summary>
    protected Battle LoadBattle(int level)
    {
        Start(level);
        Host.LoadScene("GameScene");
        return Scenes.Battle;
    }

    /// <summary>Loads the example's battle scene, runs its first frames and taps away the level's tip window.</summary>
    protected Battle StartBattle()
    {
        Host.LoadScene("GameScene");
        Host.Frames(3, 1f / 30f);
        foreach (GameObject tip in Scenes.Battle.Spawner.warningsaboutskils) if (tip.activeInHierarchy) Host.Click(tip);
        return Scenes.Battle;
    }

    protected const float Dt = 1f / 30f;

    /// <summary>A mouse swipe along y: down, move, up, a frame each.</summary>
    protected static void Swipe(float fromX, float toX, float y = 360)
    {
        Host.MouseDown(new Vector3(fromX, y, 0));
        Host.Frame(Dt);
        Host.MouseMove(new Vector3(toX, y, 0));
        Host.Frame(Dt);
        Host.MouseUp();
        Host.Frame(Dt);
    }

    /// <summary>A one-finger swipe: began, moved, ended, a frame each.</summary>
    protected static void TouchSwipe(float fromX, float toX, float y = 360)
    {
        Host.SetTouches(Host.MakeTouch(new Vector2(fromX, y), TouchPhase.Began));
        Host.Frame(Dt);
        Host.SetTouches(Host.MakeTouch(new Vector2(toX, y), TouchPhase.Moved));
        Host.Frame(Dt);
        Host.SetTouches(Host.MakeTouch(new Vector2(toX, y), TouchPhase.Ended));
        Host.Frame(Dt);
        Host.SetTouches();
    }

    /// <summary>A one-finger tap: began, ended, a frame each.</summary>
    protected static void TouchTap(float x, float y = 360)
    {
        Host.SetTouches(Host.MakeTouch(new Vector2(x, y), TouchPhase.Began));
        Host.Frame(Dt);
        Host.SetTouches(Host.MakeTouch(new Vector2(x, y), TouchPhase.Ended));
        Host.Frame(Dt);
        Host.SetTouches();
    }

    /// <summary>The battle of a reached level (and mode), its tip window or mode start window tapped away.</summary>
    protected Battle Level(int level, string mode = "")
    {
        Start(level);
        Save.whatToSave[0] = level.ToString();
        Save.Saving();
        Host.Frame(Dt);
        Editor.modchanged = mode;
        Battle b = StartBattle();
        if (mode != "") Host.Click(b.Results.transform.FindChild("TapZone").gameObject);
        return b;
    }
    protected static T Find<T>(string tag) where T : class { return GameObject.FindGameObjectWithTag(tag).GetComponent<T>(); }
    protected static GlobalSave Save { get { return Find<GlobalSave>("GlobalSave"); } }
    protected static LevelsEditor Editor { get { return Find<LevelsEditor>("levelEditor"); } }
    protected string[] SlotFile(int slot) { return File.ReadAllLines(Path.Combine(Folder, "savedGames" + slot + ".gd")); }

    public void Dispose()
    {
        string[] errors = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(Host.Lines, l => l.StartsWith("Exception")));
        Host.Clear();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
        Assert.True(errors.Length == 0, string.Join("\n", errors));
    }
}
