/*
 * Creates each listed prefab whose tag is missing from the scene, finds the level editor and
 * in-game music, starts the music and sets time scale to 1. Each frame it fetches the save holder
 * and reads its data once, then shows two saved values.
 */
using UnityEngine;

public class ControlersCreater : MonoBehaviour
{
    public GameObject[] ControllersToCreate;
    /// <summary>
    /// Paired by index with ControllersToCreate, so it needs at least as many entries.
    /// </summary>
    public string[] ControllersTags;
    public GameObject[] LCtrls;
    public TextMesh[] valuesObgs;
    private LevelsEditor l_e;
    private GlobalSave glSv;
    private AudioSource auds;
    int c = 3;
    void Start()
    {
        for (int i = 0; i < ControllersToCreate.Length; i++)
        {
            if (GameObject.FindGameObjectWithTag(ControllersTags[i]) == null)
            {
                Instantiate(ControllersToCreate[i]);
            }
        }
        l_e = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
        auds = GameObject.FindGameObjectWithTag("MusicInGame").GetComponent<AudioSource>();
        if (!auds.isPlaying) auds.Play();
        Time.timeScale = 1;
    }
    void Update()
    {
        if (glSv == null)
        {
            glSv = GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
            glSv.ReadData();
        }
        // c starts at 3 and drops to 2, 1, 0, so the activation block runs only on the second
        // Update call.
        if (c > 0) c--;
        if (c < 2 && c > 0)
        {
            if (l_e.maxLevel > 0)
            {
                LCtrls[1].SetActive(true);
                LCtrls[3].SetActive(true);
            }
            else
            {
                LCtrls[0].SetActive(true);
            }
            if (l_e.PlayerIsPlaing)
            {
                LCtrls[2].SetActive(true);
            }
        }

        float h = int.Parse(glSv.whatToSave[1]);
        if (h >= 1000) // k = kilo
        {
            // For example, h = 12345 gives floor(123.45) = 123, then 12300 / 1000, shown as
            // "12.3k".
            valuesObgs[0].text = (((Mathf.Floor(h / 100.0f)*100)/1000.0f)).ToString()+"k";
        }
        else { valuesObgs[0].text = h.ToString();

        }
        valuesObgs[1].text = glSv.whatToSave[50];

    }
}
