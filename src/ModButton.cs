/*
 * Mode-select button: a click sets CurrentLevel to 2 and modchanged to modename on the
 * LevelsEditor and shows loadm. With boardShower it opens the parent leaderboard instead. Start
 * resumes the music if it is not playing.
 */
using UnityEngine;

public class ModButton : MonoBehaviour {
	private LevelsEditor leved;
	public GameObject loadm;
	public string modename;
	public bool boardShower;
	private AudioSource auds;
	// Use this for initialization
	void Start () {
		if (!boardShower) {
							auds = GameObject.FindGameObjectWithTag ("MusicInGame").GetComponent<AudioSource> ();
							if (!auds.isPlaying) {
									auds.UnPause ();
							}
					}
	}
	// Update is called once per frame
	void Update () {
		// Retried every frame until the tagged editor is found.
		if (leved == null) {
			leved = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
		}
	}

	void OnMouseDown ()
	{
		if (!boardShower) {
			leved.CurrentLevel = 2;
			leved.modchanged = modename;
			loadm.SetActive (true);
		} else {
			GetComponentInParent<LeaderBordController>().ShowBoard();
		}
	}
}
