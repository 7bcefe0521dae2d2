/*
 * A tutorial arrow button. The continue variant ends the tutorial and grants the finish-tutorial
 * achievement, while the other variant advances to the next hint.
 */
using UnityEngine;

public class TutoriakStrelki : MonoBehaviour {

	private TutorialController TuCt;
	private GloabalVars GlobVar;
	public bool IsContGameBut;
	public AudioClip UI__Click;
	private GameSounds GmSounds;
	Achieves acss;

	// Use this for initialization
	void Start () {
		TuCt = GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>();
		GlobVar = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent <GloabalVars>();
		GmSounds = GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
		acss = GameObject.FindGameObjectWithTag("Achivements").GetComponent <Achieves>();
	}

	void OnMouseDown()
	{
		if (IsContGameBut) {
			GmSounds.StButPlay(0, 1.0f);
			acss.SetAchivInMyGame (Achievements.achievement_finish_tutorial);
			GlobVar.TutorialIsOver = true;
		}
		else{
			GmSounds.StButPlay(1, 1.0f);
			// Stops at the last hint: with 5 hints, the number can rise to 4 but not past it.
			if(TuCt.PodskazkaNumber < TuCt.Podskazki.Length-1){
				TuCt.PodskazkaNumber++;
		
			}
		}

	}
}
