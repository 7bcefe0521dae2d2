/*
 * Drives two kinds of text object. When a LanguageController sits on the same object, it types a
 * story text into the TextMesh one character every textwritespeed seconds with a click sound,
 * turning '*' into a line break. About 2 seconds after the last character, it loads the next scene
 * through a parent StartScene or shows lmarker. Otherwise it acts as a results panel: Start shows
 * the block matching the level editor's mode, and Update fills two pairs of meshes from
 * GlobalSave's write buffer. The text to type is chosen in Start, and Update measures progress
 * against that same text.
 */
using UnityEngine;
using UnityEngine.UI;

public class History : MonoBehaviour {

    public string textToWrite, textToWriteRus;
    /// <summary>
    /// Characters of the chosen text; i is the index of the next one to type, and t is the time
    /// since the last one.
    /// </summary>
    char[] chars;
    public float textwritespeed = 0.3f;
    public GameObject lmarker;
    float t;
    public TextMesh[] valsMehs;
    GlobalSave glSv;
    LevelsEditor lev;
    public AudioClip clickSound;
    AudioSource au;
    int i;
    public bool onelang;
    /// <summary>
    /// Unscaled seconds waited after the text is complete.
    /// </summary>
    float wdt;
    void Start()
    {
        if (gameObject.GetComponent<LanguageController>() != null)
        {
            // onelang always types textToWrite. Otherwise English is used when it is non-empty and
            // the game language is Eng, else the Russian text if it is non-empty; with no usable
            // text, chars stays unset and Update types nothing.
            if (onelang)
            {
                chars = textToWrite.ToCharArray();
                au = gameObject.GetComponent<AudioSource>();
                au.clip = clickSound;
            }
            else
            {
                lev = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
                if (textToWrite.Length > 0 && lev.GameLanguage == "Eng")
                {
                    chars = textToWrite.ToCharArray();
                    au = gameObject.GetComponent<AudioSource>();
                    au.clip = clickSound;
                }
                else
                {
                    if (textToWriteRus.Length > 0)
                    {
                        chars = textToWriteRus.ToCharArray();
                        au = gameObject.GetComponent<AudioSource>();
                        au.clip = clickSound;
                    }
                }
            }
        }
        else
        {
            glSv = GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
            lev = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
            // Only one parent among valsMehs[4..6] is switched on: index 5 for GOD, 6 for ENDLESS
            // and 4 for any other mode.
            if (lev.modchanged == "GOD")
                valsMehs[5].transform.parent.gameObject.SetActive(true);
            else if (lev.modchanged == "ENDLESS")
                valsMehs[6].transform.parent.gameObject.SetActive(true);
            else
                valsMehs[4].transform.parent.gameObject.SetActive(true);
        }
    }
    void Update()
    {
        if (gameObject.GetComponent<LanguageController>() != null)
        {
            if (onelang)
            {
                // Progress is the TextMesh's own length, so the mesh must start empty. Each source
                // character, '*' included, adds exactly one character, which keeps the two lengths
                // in step.
                if (gameObject.GetComponent<TextMesh>().text.Length < textToWrite.Length)
                {
                    t += Time.deltaTime;
                    if (t > textwritespeed)
                    {
                        // '*' becomes a line break and plays no click.
                        if (chars[i] != '*')
                        {
                            gameObject.GetComponent<TextMesh>().text += chars[i];
                            au.Play();
                        }
                        else
                        {
                            gameObject.GetComponent<TextMesh>().text += "\n";
                        }
                        i++;
                        t = 0;
                    }
                }
                else
                {
                    // Waits about 2 real seconds after the last character (not counting while time
                    // stands still), then loads the next scene, or shows the marker when there is
                    // no StartScene above.
                    if (Time.timeScale != 0)
                    wdt += Time.deltaTime/Time.timeScale;
                    if (wdt > 2)
                    {
                        if (GetComponentInParent<StartScene>() != null)
                        {
                            GetComponentInParent<StartScene>().loadNextScene();
                        }
                        else
                        {
                            lmarker.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                // Makes the same choice as Start, so chars matches the text measured here.
                if (textToWrite.Length > 0 && lev.GameLanguage == "Eng")
                {
                    if (gameObject.GetComponent<TextMesh>().text.Length < textToWrite.Length)
                    {
                        t += Time.deltaTime;
                        if (t > textwritespeed)
                        {
                            if (chars[i] != '*')
                            {
                                gameObject.GetComponent<TextMesh>().text += chars[i];
                                au.Play();
                            }
                            else
                            {
                                gameObject.GetComponent<TextMesh>().text += "\n";
                            }
                            i++;
                            t = 0;
                        }
                    }
                    else
                    {
                        if (Time.timeScale != 0)
                        wdt += Time.deltaTime / Time.timeScale;
                        if (wdt > 2)
                        {
                            if (GetComponentInParent<StartScene>() != null)
                            {
                                GetComponentInParent<StartScene>().loadNextScene();
                            }
                            else
                            {
                                lmarker.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    // Russian text is used whenever English was not chosen.
                    if (textToWriteRus.Length > 0)
                    {
                        if (gameObject.GetComponent<TextMesh>().text.Length < textToWriteRus.Length)
                        {
                            t += Time.deltaTime;
                            if (t > textwritespeed)
                            {
                                if (chars[i] != '*')
                                {
                                    gameObject.GetComponent<TextMesh>().text += chars[i];
                                    au.Play();
                                }
                                else
                                {
                                    gameObject.GetComponent<TextMesh>().text += "\n";
                                }
                                i++;
                                t = 0;
                            }
                        }
                        else
                        {
                            if (Time.timeScale != 0)
                            wdt += Time.deltaTime / Time.timeScale;
                            if (wdt > 2)
                            {
                                if (GetComponentInParent<StartScene>() != null)
                                {
                                    GetComponentInParent<StartScene>().loadNextScene();
                                }
                                else
                                {
                                    lmarker.SetActive(true);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Fills whichever of the two panels is active. Both panels read whatToSave rather than
            // saves, so they show values the game has written even before they are read back.
            if (valsMehs[0].transform.parent.gameObject.activeInHierarchy)
            {
                // ENDLESS shows slot 170 and other modes slot 1; slot 50 goes to the second mesh
                // of each pair.
                if (GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>().modchanged == "ENDLESS")
                {
                    float val = int.Parse(glSv.whatToSave[170]);
                    // Values of 1000 or more show in thousands cut to hundreds: 2350 / 100 = 23.5,
                    // floored to 23, and 23 * 100 / 1000 = 2.3, shown as 2.3k.
                    if (val >= 1000)
                    {
                        valsMehs[0].text = ((Mathf.Floor(val / 100) * 100) / 1000).ToString() + "k";
                    }
                    else
                    {
                        valsMehs[0].text = val.ToString();
                    }
                }
                else
                {
                    float val = int.Parse(glSv.whatToSave[1]);
                    if (val >= 1000)
                    {
                        valsMehs[0].text = ((Mathf.Floor(val / 100) * 100) / 1000).ToString() + "k";
                    }
                    else
                    {
                        valsMehs[0].text = val.ToString();
                    }
                }
                valsMehs[1].text = glSv.whatToSave[50];
            }
            // Same as above for the second pair, valsMehs[2] and valsMehs[3].
            if (valsMehs[2].transform.parent.gameObject.activeInHierarchy)
            {
                if (GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>().modchanged == "ENDLESS")
                {
                    float val = int.Parse(glSv.whatToSave[170]);
                    if (val >= 1000)
                    {
                        valsMehs[2].text = ((Mathf.Floor(val / 100) * 100) / 1000).ToString() + "k";
                    }
                    else
                    {
                        valsMehs[2].text = val.ToString();
                    }
                }
                else
                {
                    float val = int.Parse(glSv.whatToSave[1]);
                    if (val >= 1000)
                    {
                        valsMehs[2].text = ((Mathf.Floor(val / 100) * 100) / 1000).ToString() + "k";
                    }
                    else
                    {
                        valsMehs[2].text = val.ToString();
                    }
                }
                valsMehs[3].text = glSv.whatToSave[50];
            }
        }
    }
}
