/*
 * Runs the state of a level while it is played. Start loads the current save slot through
 * GlobalSave and hides or swaps scene objects by saved flags. In ENDLESS mode Start also rebuilds
 * the wave's level, brain cap, clock and building figures from save slots. Update sets the time
 * scale and runs either a countdown clock or, when ModeType is set, a count-up clock, along with
 * the 60-second bonus timers and the end-of-game object switch, and it refreshes the HUD texts. A
 * won ENDLESS wave writes its figures back to the same slots that Start reads, so the next run
 * continues from them.
 */
using UnityEngine;
using System.Linq;

public class GloabalVars : MonoBehaviour
{
    //Переменные

    //Таймеры
    public float[] TimerPromegutki;

    //Пользовательский интрефейс
    public TextMesh EndScoreTextMesh;
    public TextMesh Pl1MonTextMesh;
    public TextMesh Pl1MozgiTextMesh;
    public TextMesh Pl1ExperienceTextMesh, TimeInGame, ModeNameMesh;
    public Transform[] PlMoneysMark;

    //ObjectsInLevel
    public TowerHP ZomTower;
    public AudioClip TimeOutSound;
    public GameObject fabricing;
    public GameObject[] WhatToDisable;
    public GameObject pauseMessage, bonusObg, magnitmark, doubcoinmark;

    /// <summary>
    /// While GameIsOver is true, Update switches the end-of-game objects every frame and skips the
    /// clock block; PlayerWin and ExpCount are set together with it when an ENDLESS wave is won.
    /// </summary>
    public bool GameIsOver, ProklHuman, IiarostZombie, TutorialIsOver, pause, warningwin, bonuswinactiv, PlayerWin, ExpCount;
    public bool superPowerUsed = false, zombasedamaged  = false, brainsFactoryUpgraded = false;
    public bool BaseHpIsMax = true;
    /// <summary>
    /// PlMoney starts at 100; totalLikls is compared with wavekil in ENDLESS mode and is reset to 0
    /// when a wave is won.
    /// </summary>
    public int PlMozgi, MaxPlMozgi, PlMoney = 100, Cristals, PlExperience, botCreateQueue,stClick, totalLikls;

    /// <summary>
    /// The countdown starts at MinsInGame:SecondsInGame, 1:59 by default, and drops a minute each
    /// time the seconds fall below zero while minutes remain.
    /// </summary>
    public float SecondsInGame = 59f, MinsInGame = 1f, lastPos;
    public bool magnitActivated, doublecoinsact;
    /// <summary>
    /// Seconds each bonus has run; each one expires past 60 and goes back to 0.
    /// </summary>
    public float magntm, dbctm;
    [HideInInspector]
    public float dopsec = 0f, dopmin = 0f;
    /// <summary>
    /// SpeedOfGame becomes Time.timeScale whenever nothing holds the game still; the clocks divide
    /// Time.deltaTime by it, so they count roughly unscaled seconds at any speed.
    /// </summary>
    public float SpeedOfGame, charChangeRange;
    public bool MonotonCreateUnits = true, ModeType;
    public GameObject[] charChangeObgs;
    [HideInInspector]
    public float wavekil = 20, maxEndUnForWave;
    private GlobalSave GlobSaver;
    private GameSounds GmSounds;
    private GameObject[] zoms;
    private GameObject[] hums;
    /// <summary>
    /// Entry 0 holds the Human with the smallest x and entry 1 the Zombie with the largest x,
    /// refreshed by UnitsSorting on each active frame.
    /// </summary>
    public GameObject[] UnitsMaks;
    public BotSpawnerAI bspai;
    /// <summary>
    /// Their components are enabled once, on the first active frame after the tutorial; when the
    /// game is over, their GameObjects are deactivated.
    /// </summary>
    public MonoBehaviour[] whatSriptsToEnable;
    private LevelsEditor YrEd;
    private System.Collections.Generic.List<GameObject> zomsgen = new System.Collections.Generic.List<GameObject>();
    private System.Collections.Generic.List<GameObject> humsgen = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// One-shot flag: 1 until that first enabling pass runs, then 0.
    /// </summary>
    private int b = 1;
  

    /// <summary>
    /// Needs objects tagged GlobalSave, SoundsInGame and levelEditor in the scene, because each
    /// lookup calls GetComponent on the found object directly.
    /// </summary>
    void Start () {
        GlobSaver = GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
        GmSounds = GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
        YrEd = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
        //определения характеристик для игрока
        GlobSaver.ReadData();
        // GetInt parses the array filled by ReadData, so that read must come first. For i = 2..4,
        // a positive slot i + 20 (22..24) hides WhatToDisable[i] and shows WhatToDisable[i + 3]
        // (indices 5..7) in its place.
        for (int i = 2; i < 5; i++)
        {
            if (GlobSaver.GetInt(i+20) > 0)
            {
                WhatToDisable[i].SetActive(false);
                WhatToDisable[i + 3].SetActive(true);
                
            }
        }
        // A positive value in slots 45..48 hides WhatToDisable[10..13], so the array needs at
        // least 14 entries.
        for (int i = 0; i < 4; i++)
        {
            if (GlobSaver.GetInt(i + 45) > 0)
            {
                WhatToDisable[i+10].SetActive(false);

            }
        }
        if (YrEd.modchanged == "ENDLESS")
        {
            // Slot 168 grows by one per won wave, so CurrentLevel is 2 on a run with no cleared
            // waves, and the wave number shown in the HUD is CurrentLevel - 1.
            YrEd.CurrentLevel = GlobSaver.GetInt(168) + 2;
            // A fresh endless run (no waves cleared) wipes the endless slots 148..194, sets
            // 195..204 to "2" and clears 207 before saving, and reads them back before the run's
            // values are taken from them.
            if (YrEd.CurrentLevel == 2)
            {
                for (int i = 148; i < 195; i++)
                {
                    GlobSaver.whatToSave[i] = "0";
                }
                for (int i = 195; i < 205; i++)
                {
                    GlobSaver.whatToSave[i] = "2";
                }
                GlobSaver.whatToSave[207] = "0";
                GlobSaver.Saving();
                GlobSaver.ReadData();
            }
            // The +5 here and the -5 applied when a wave is saved cancel out, so slot 169 carries
            // MaxPlMozgi between runs; a cleared slot gives a cap of 5.
            MaxPlMozgi = GlobSaver.GetInt(169) + 5;
            // Slot 192 holds total seconds: for example, 135 gives dopmin = 2 and dopsec = 15.
            dopmin = Mathf.Floor(GlobSaver.GetFloat(192) / 60);
            dopsec = GlobSaver.GetFloat(192) - (dopmin * 60);
            // Kills grow 30% per level, rounded to a multiple of 5. Level 2 gives 20 / 5 = 4, so
            // 20; level 3 gives 26 / 5 = 5.2, so 25; level 4 gives 33.8 / 5 = 6.76, so 35.
            wavekil = Mathf.RoundToInt(20*Mathf.Pow(1.3f,YrEd.CurrentLevel - 2)/5)*5;
            // Slots 193 and 194 hold InfAboutBuildings[1] - 1 and InfAboutBuildings[2] - 50 as
            // saved when the last wave was won.
            fabricing.GetComponent<BuildingCreate>().Recount( GlobSaver.GetInt(193), GlobSaver.GetInt(194));
        }
        
        
        GmSounds.PlaySound(TimeOutSound, 1f);
        


    }
	void Update () {
        // Runs every frame while the game is over: only WhatToDisable[0] stays active, and the
        // GameObjects of whatSriptsToEnable are switched off.
        if (GameIsOver)
        {
            WhatToDisable[0].SetActive(true);
            for (int i = 1; i < WhatToDisable.Length; i++)
            {
                WhatToDisable[i].SetActive(false);
            }
            for (int i = 0; i < whatSriptsToEnable.Length;i++)
            {
                whatSriptsToEnable[i].gameObject.SetActive(false);
            }
        }
        // The time scale is set anew each frame, so clearing pause, bonuswinactiv and warningwin
        // is enough to resume at SpeedOfGame. At timeScale 0, Time.deltaTime is 0, and every clock
        // below stands still.
        if (pause || bonuswinactiv || warningwin)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = SpeedOfGame;
        }
        if (TutorialIsOver && !GameIsOver)
        {
          
            // Guards the whole clock block, count-up branch included: at 0 minutes, it stops once
            // the seconds reach 0.
            if (MinsInGame > -1 && SecondsInGame > 0)
            {
               
                SecondsInGame -= Time.deltaTime/SpeedOfGame;
                // Adds 0.01 to green and blue each frame, so the red set by TIME_OUT fades back
                // toward white over about 100 frames.
                if (TimeInGame.color.g < 255)
                {
                    TimeInGame.color += new Color(0, .01f, .01f, 0);
                }
                if (SecondsInGame < 0 && MinsInGame > 0)
                {
                    TIME_OUT();
                }

                
                // Pads minutes and rounded seconds to two digits: 1 minute and 7.4 seconds shows
                // as 01:07.
                if (!ModeType)
                {
                    if (Mathf.Round(SecondsInGame) > 9)
                    {
                        if (Mathf.Round(MinsInGame) > 9)
                        {
                            TimeInGame.text = MinsInGame.ToString() + ":" + Mathf.Round(SecondsInGame).ToString();
                        }
                        else
                        {
                            TimeInGame.text = "0" + MinsInGame.ToString() + ":" + Mathf.Round(SecondsInGame).ToString();
                        }
                    }
                    else
                    {
                        if (Mathf.Round(MinsInGame) > 9)
                        {
                            TimeInGame.text = MinsInGame.ToString() + ":0" + Mathf.Round(SecondsInGame).ToString();
                        }
                        else
                        {
                            TimeInGame.text = "0" + MinsInGame.ToString() + ":0" + Mathf.Round(SecondsInGame).ToString();
                        }

                    }
                }
                else
                {
                    // Count-up clock: seconds above 59 roll into a minute and restart at 0.
                    dopsec += Time.deltaTime /SpeedOfGame;
                    if (dopsec > 59)
                    {
                        dopmin += 1f;
                        dopsec = 0;
                    }
                    if (Mathf.Round(dopsec) > 9)
                    {
                        if (Mathf.Round(dopmin) > 9)
                        {
                            TimeInGame.text = dopmin.ToString() + ":" + Mathf.Round(dopsec).ToString();
                        }
                        else
                        {
                            TimeInGame.text = "0" + dopmin.ToString() + ":" + Mathf.Round(dopsec).ToString();
                        }
                    }
                    else
                    {
                        if (Mathf.Round(dopmin) > 9)
                        {
                            TimeInGame.text = dopmin.ToString() + ":0" + Mathf.Round(dopsec).ToString();
                        }
                        else
                        {
                            TimeInGame.text = "0" + dopmin.ToString() + ":0" + Mathf.Round(dopsec).ToString();
                        }
                    }
                    // In GOD mode the level follows elapsed time. The ENDLESS term is 0 and the
                    // GOD term is 15, so 150 seconds gives 150 / 30 + 15 = 20. Updates stop once
                    // the result would reach 29, leaving the level at 28 at most.
                    if (YrEd.modchanged == "GOD")
                    {
                        if (Mathf.RoundToInt((((dopmin * 60) + dopsec) / 30) + 2 * (YrEd.modchanged == "ENDLESS" ? 1 : 0) + 15 * (YrEd.modchanged == "GOD" ? 1 : 0)) < 29)
                        {
                            YrEd.CurrentLevel = Mathf.RoundToInt((((dopmin * 60) + dopsec) / 30) + 2 * (YrEd.modchanged == "ENDLESS" ? 1 : 0) + 15 * (YrEd.modchanged == "GOD" ? 1 : 0));
                        }
                    }
                    else
                    {
                        // When five or fewer kills remain, the label turns red and the sound
                        // plays; the colour check keeps the sound from replaying each frame.
                        if (wavekil - totalLikls <= 5)
                        {
                            if (ModeNameMesh.color != Color.red)
                            {
                                ModeNameMesh.color = Color.red;
                                GmSounds.PlaySound(TimeOutSound, 1f);
                            }
                        }

                        // Wave won: advances the level, resets the kill count, ends the game as a
                        // win, and writes the slots that the next ENDLESS Start reads back.
                        if (wavekil - totalLikls <= 0)
                        {
                            YrEd.CurrentLevel++;
                            totalLikls = 0;
                            GameIsOver = true;
                            PlayerWin = true;
                            ExpCount = true;
                            WhatToDisable[0].GetComponent<LeaderBordController>().SetWinTime( 0, 2);
                            GlobSaver.whatToSave[170] = YrEd.expRange2.ToString();
                            GlobSaver.whatToSave[50] = YrEd.cristals.ToString();
                            // GetInt reads the values loaded by the last ReadData, so this adds
                            // one to the wave count read from disk at that time.
                            GlobSaver.whatToSave[168] = (GlobSaver.GetInt(168) + 1).ToString();
                            GlobSaver.whatToSave[169] = (MaxPlMozgi - 5).ToString();
                            // Total seconds, which Start splits back into minutes and seconds.
                            GlobSaver.whatToSave[192] = (dopsec + (dopmin * 60)).ToString();
                            GlobSaver.whatToSave[193] = (fabricing.GetComponent<BuildingCreate>().InfAboutBuildings[1] - 1).ToString();
                            GlobSaver.whatToSave[194] = (fabricing.GetComponent<BuildingCreate>().InfAboutBuildings[2] - 50).ToString();
                            GlobSaver.whatToSave[207] = ZomTower.THP.ToString();
                            GlobSaver.Saving();
                        }
                    }
                }
            }
               
            pauseMessage.SetActive(pause);
            // Bonus timers run only during active play; each expires after 60 counted seconds.
            if (magnitActivated)
            {
                magntm += Time.deltaTime / SpeedOfGame;
                if (magntm > 60f)
                {
                    magnitActivated = false;
                    magntm = 0;
                }
            }
            if (doublecoinsact)
            {
                dbctm += Time.deltaTime / SpeedOfGame;
                if (dbctm > 60f)
                {
                    doublecoinsact = false;
                    dbctm = 0;
                }
            }
            if (b > 0)
            {
                
                for (int i=0;i<whatSriptsToEnable.Length;i++)
                {
                    whatSriptsToEnable[i].enabled=true;
                }
                b = 0;
            }
            // Runs each active frame, after the clock and bonus timers.
            UnitsSorting();

        }
        magnitmark.SetActive(magnitActivated);
        doubcoinmark.SetActive(doublecoinsact);
        bonusObg.SetActive(bonuswinactiv);
        // Values of 1000 or more show in thousands, cut to hundreds: 1250 / 100 = 12 in integer
        // division, and 12 * 100 / 1000 = 1.2, shown as 1.2k.
        if (PlExperience >= 1000)
        {
            Pl1ExperienceTextMesh.text = ((Mathf.Floor(PlExperience / 100)*100)/1000).ToString() + "k";
        }
        else
        {
            Pl1ExperienceTextMesh.text = PlExperience.ToString();
        }
        // Shows the match count plus the count held by the level editor.
        EndScoreTextMesh.text = (Cristals + YrEd.cristals).ToString();
        Pl1MozgiTextMesh.text = PlMozgi.ToString() + "/" + MaxPlMozgi.ToString();
        if (PlMoney >= 1000)
        {
            Pl1MonTextMesh.text = ((Mathf.Floor(PlMoney / 100) * 100) / 1000).ToString() + "k";
        }
        else

        {
            Pl1MonTextMesh.text = PlMoney.ToString();
        }
        // Label text is set only for Eng and Rus; with any other language value, the label keeps
        // its last text.
        if (ModeType)
        {
            if (YrEd.modchanged == "GOD")
            {
                if (ModeNameMesh.GetComponent<LanguageController>().LangChanged == "Eng")
                {
                    ModeNameMesh.text = "HARD MODE";
                }
                if (ModeNameMesh.GetComponent<LanguageController>().LangChanged == "Rus")
                {
                    ModeNameMesh.text = "РЕЖИМ ХАРДКОРА";
                }
            }
            // On a fresh run (CurrentLevel 2), this reads WAVE 1 with the full wavekil still to
            // kill.
            if (YrEd.modchanged == "ENDLESS")
            {
                if (ModeNameMesh.GetComponent<LanguageController>().LangChanged == "Eng")
                {
               ModeNameMesh.text = "WAVE "+ (YrEd.CurrentLevel - 1) + " ARMY TO KILL: "+ (wavekil - totalLikls);
               }
                if (ModeNameMesh.GetComponent<LanguageController>().LangChanged == "Rus")
                {
                    ModeNameMesh.text = "ВОЛНА " + (YrEd.CurrentLevel - 1) + " НУЖНО УБИТЬ: " + (wavekil - totalLikls);
                }
            }
        }
        else
        {
            // Level 0 is the tutorial and 28 the final level; other levels index the per-language
            // name arrays by CurrentLevel, so those arrays must be long enough.
            if (YrEd.CurrentLevel == 0)
            {
                if (ModeNameMesh.GetComponent<LanguageController>().LangChanged == "Eng")
                {
                    ModeNameMesh.text = "TUTORIAL LEVEL";
                }
                if (ModeNameMesh.GetComponent<LanguageController>().LangChanged == "Rus")
                {
                    ModeNameMesh.text = "УЧЕБНЫЙ УРОВЕНЬ";
                }
            }
            else
            {
                if (YrEd.CurrentLevel == 28)
                {
                    if (ModeNameMesh.GetComponent<LanguageController>().LangChanged == "Eng")
                    {
                        ModeNameMesh.text = "FINAL LEVEL";
                    }
                    if (ModeNameMesh.GetComponent<LanguageController>().LangChanged == "Rus")
                    {
                        ModeNameMesh.text = "ФИНАЛЬНЫЙ УРОВЕНЬ";
                    }
                }
                else
                {
                    if (ModeNameMesh.GetComponent<LanguageController>().LangChanged == "Eng")
                    {
                        ModeNameMesh.text = "Level " + YrEd.CurrentLevel + ", " + ModeNameMesh.GetComponent<LanguageController>().EngishText[YrEd.CurrentLevel];
                    }
                    if (ModeNameMesh.GetComponent<LanguageController>().LangChanged == "Rus")
                    {
                        ModeNameMesh.text = "Уровень " + YrEd.CurrentLevel + ", " + ModeNameMesh.GetComponent<LanguageController>().RusianText[YrEd.CurrentLevel];
                    }
                }
            }
        }
      
    }
    

    /// <summary>
    /// Called when the seconds drop below zero with minutes left: plays the time-out sound, takes
    /// off a minute, restarts at 59 seconds and turns the clock red for the fade in Update.
    /// </summary>
    private void TIME_OUT()
    {
        GmSounds.PlaySound(TimeOutSound, 1f);
        MinsInGame -= 1;
        SecondsInGame = 59;
        TimeInGame.color = Color.red;
        

    }
    /// <summary>
    /// Looks up every Human and Zombie on each call; a side with none leaves its UnitsMaks entry
    /// unchanged.
    /// </summary>
    void UnitsSorting()
    {
        hums = GameObject.FindGameObjectsWithTag("Human");
        zoms = GameObject.FindGameObjectsWithTag("Zombie");
        if (hums.Length > 0)
        { humsgen = hums.ToList<GameObject>(); //Преоброзование массива в лист
            // Ascending x, so the first human is the leftmost.
            humsgen.Sort(sortbyposX);
           //Сортировка
            UnitsMaks[0] = humsgen[0];
        }
        if (zoms.Length > 0)
        {
            zomsgen = zoms.ToList<GameObject>(); //Преоброзование массива в лист
            // Descending x, so the first zombie is the rightmost.
            zomsgen.Sort(sortbyposMinusX);
            //Сортировка
            UnitsMaks[1] = zomsgen[0];
        }

           
    }
    //Метод сортирующий по возрастанию
    static int sortbyposX(GameObject o1, GameObject o2)
    {
        return o1.transform.position.x.CompareTo(o2.transform.position.x);
    }
    /// <summary>
    /// Swapping the arguments gives descending order of x.
    /// </summary>
    static int sortbyposMinusX(GameObject o1, GameObject o2)
    {
        return o2.transform.position.x.CompareTo(o1.transform.position.x);
    }
}
