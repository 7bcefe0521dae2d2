/*
 * Spawns rain or wind effects on a timer while the weather option is on. Update counts unscaled
 * seconds in tim and, past 180, calls WeatherChange, which rolls which kinds to try;
 * ActivateWeather then instantiates a prefab at a cardinal point and adds it to weath. After
 * weathdesttm seconds the newest entry fades by emission rate and is destroyed. Meanwhile the
 * effects' AudioSources are kept playing, paused while time is stopped, and matched to the game
 * sounds' mute and volume.
 */
using UnityEngine;
using System.Collections.Generic;
public class WeatherController : MonoBehaviour {
    public GameObject[] WeatherObgs;
    public AudioClip[] weathSounds;
    public Transform cardinals;
    public int[] cardinalsNums;
    public float[] WeathLooptm;
    public int[] windProbability;
    public int[] rainProbability;
    public int weathtypescount;
    private GameSounds gms;
    private OptionsControlller opc;
    private List<GameObject> weath=new List<GameObject>();
    private float weathdesttm, weathendtimer;
    private float tim=175f;

    // Use this for initialization
    void Start () {
        gms= GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
        opc = GameObject.FindGameObjectWithTag("OptinosController").GetComponent<OptionsControlller>();
        // Starting at 160 to 175 puts the first weather change 5 to 20 seconds of unscaled time
        // in.
        tim = Random.Range(160f, 175f);

	}
	
	// Update is called once per frame
	void Update () {
        if (opc.WeatherSimulateEn) {
            if (Time.timeScale!=0) {
                if (weath.Count > 0 ) {
                    // Every live effect keeps its sound playing; only the newest one fades.
                    for (int i = 0; i < weath.Count; i++) {
                        if (weath[i] != null && !weath[i].GetComponent<AudioSource>().isPlaying) {
                            weath[i].GetComponent<AudioSource>().Play();
                        }
                    }

                    // weathendtimer counts only while effects exist, and resets to zero when the
                    // list is empty or a new change happens.
                    weathendtimer += Time.deltaTime / Time.timeScale;
                    if (weathendtimer > weathdesttm && weath[weath.Count - 1] != null) {
                        // Random.Range(0, 2) returns 0 or 1, so each frame the rate either holds
                        // or drops by the timer modulo 2. At 131.5 seconds that drop is 1.5.
                        weath[weath.Count - 1].GetComponent<ParticleSystem>().emissionRate -= 1 * (weathendtimer % 2) * Random.Range(0, 2);
                        if (weath[weath.Count - 1].GetComponent<ParticleSystem>().emissionRate < 2) {
                            Destroy(weath[weath.Count - 1]);
                            // A destroyed object reads as null only from the frame's end, so the
                            // faded one is taken off the list here.
                            weath.RemoveAt(weath.Count - 1);
                            for (int i = weath.Count - 1; i >= 0; i--) {
                                if (weath[i] == null) {
                                    weath.RemoveAt(i);
                                }
                            }
                        } 
                    }
                }
                else {
                    weathendtimer = 0;
                }
                tim += Time.deltaTime / Time.timeScale;
                if (tim > 180) {
                    WeatherChange();
                    weathendtimer = 0;
                    tim = 0f;
                }

            }
                else {
                if (weath.Count > 0) {
                    for (int i = 0; i < weath.Count; i++) {
                        weath[i].GetComponent<AudioSource>().Pause();
                    }
                }
            }
            if (weath.Count > 0) {
                for (int i = 0; i < weath.Count; i++) {
                    if (weath[i] != null) {
                        if (weath[i].GetComponent<AudioSource>().mute != gms.GetComponent<AudioSource>().mute) {
                            weath[i].GetComponent<AudioSource>().mute = gms.GetComponent<AudioSource>().mute;
                        }
                        if (weath[i].GetComponent<AudioSource>().volume != gms.ASSSvol) {
                            weath[i].GetComponent<AudioSource>().volume = gms.ASSSvol;
                        }
                    }
                }
            }
        }
        else {
            // When the list holds entries, the loop destroys and removes entries, resets
            // weathendtimer and re-rolls tim to 160 to 175.
            for (int i = 0; i < weath.Count; i++) {
                Destroy(weath[i]);
                weath.RemoveAt(i);
                weathendtimer = 0f;

                tim = Random.Range(160f,175f);
            }
        }

    }
    void WeatherChange () {
        // weathercount runs from 0 to 99, so a level probability p passes on p + 1 of those values
        // and 30 gives a 31 percent chance. rainProbability and windProbability are indexed by
        // CurrentLevel.
        int weathercount = Random.Range(0, 100);
        int weaths = Random.Range(0,3);
        int weathDir = Random.Range(0,2);
        int lvlnum = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>().CurrentLevel;
        // Case 0 tries rain and wind independently and can start both. Case 1 prefers rain and
        // falls back to wind, and case 2 prefers wind and falls back to rain.
        switch (weaths) {
            case 0:
                if (rainProbability[lvlnum] >= weathercount) {
                    ActivateWeather(0, weathDir);
                }
                if (windProbability[lvlnum] >=weathercount) {
                    ActivateWeather(1, weathDir);
                }
                break;
            case 1:
                if (rainProbability[lvlnum] >= weathercount) {
                    ActivateWeather(0, weathDir);
                }
                else {
                    if (windProbability[lvlnum] >= weathercount) {
                        ActivateWeather(1,weathDir);
                    }
                }
                break;
            case 2:
                if (windProbability[lvlnum] >= weathercount) {
                    ActivateWeather(1,weathDir);
                }
                else {
                    if (rainProbability[lvlnum] >= weathercount) {
                        ActivateWeather(0,weathDir);
                    }
                }
                break;
            default:
                break;
        }
    }
    void ActivateWeather(int weathtp, int wdir) {
        // Prefabs are laid out as every type for direction 0, then every type for direction 1.
        // With weathtypescount 2, wind (1) in direction 1 is index 3, and cardinalsNums and
        // weathSounds use the same index.
        int WeIndx = weathtp + wdir * weathtypescount;
        // Each spawn re-rolls the fade delay, which Update applies to the newest effect.
        weathdesttm =Random.Range(120f,160f);
        weath.Add(Instantiate(WeatherObgs[WeIndx], cardinals.GetChild(cardinalsNums[WeIndx]).position, cardinals.GetChild(cardinalsNums[WeIndx]).rotation) as GameObject);
        weath[weath.Count-1].GetComponent<AudioSource>().clip = weathSounds[WeIndx];
    }
}
