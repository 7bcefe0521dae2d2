/*
 * Keeps only the hint at PodskazkaNumber visible. Each frame it hides every other Podskazki entry
 * together with the transform child at the same index, so the two must line up. Once
 * GlB.TutorialIsOver is true, all hints and children are destroyed and the component disables
 * itself.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {

    public int PodskazkaNumber; 
    public GameObject[] Podskazki;
    private GloabalVars GlB;
    private LevelsEditor YrEd;
    void Start()
    {
        if (Podskazki.Length > 0)
        {
            Podskazki[PodskazkaNumber].SetActive(true);
            GlB = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
            YrEd = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
            // On level 0 the player gets 1000 PlExperience and Cristals is raised to at least 5.
            if (YrEd.CurrentLevel == 0)
            {
                GlB.PlExperience = 1000;
                if (GlB.Cristals < 5)
                {
                    GlB.Cristals = 5;
                }
            }
        }
    }
	void Update () {
        if (Podskazki.Length > 0)
        {
            // Because hiding runs every frame, changing PodskazkaNumber switches the visible hint
            // on the next Update.
            for (int i = 0; i < PodskazkaNumber; i++)
            {
                Podskazki[i].SetActive(false);
                transform.GetChild(i).gameObject.SetActive(false);
                
            }
            for (int i = PodskazkaNumber + 1; i < Podskazki.Length; i++)
            {
                Podskazki[i].SetActive(false);
                transform.GetChild(i).gameObject.SetActive(false);
            }
            if (GlB.TutorialIsOver == true)
            {
                for (int i = 0; i < Podskazki.Length; i++)
                {
                    Destroy(Podskazki[i]);
                    Destroy(transform.GetChild(i).gameObject);
                }
                this.enabled = false;
            }
            Podskazki[PodskazkaNumber].SetActive(true);
            transform.GetChild(PodskazkaNumber).gameObject.SetActive(true);
        }
	}
}
