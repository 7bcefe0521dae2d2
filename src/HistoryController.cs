/*
 * Plays the comics movie full screen, cancelled by any input, then activates LM once more than
 * half a second of unscaled time has passed.
 */
using UnityEngine;

public class HistoryController : MonoBehaviour {
    public GameObject LM;
    float timer;
	// Use this for initialization
	void Start () {
        Handheld.PlayFullScreenMovie("ComicsHistory.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
	}
	
	// Update is called once per frame
	void Update () {
        if (timer > 0.5f)
        {
            LM.SetActive(true);
        }
        else
        {
            if (Time.timeScale != 0)
            timer += Time.deltaTime/Time.timeScale;
        }
            

       
    }
}
