/*
 * Drives a level-select screen or, with stcounter, a start countdown, re-reading the tagged
 * LevelsEditor every frame and copying its maxLevel into levelNumber. In select mode it shows and
 * tints level marks up to that progress and sends progress achievements. Escape with autoSearch
 * shows load_mark and hides the parent.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {

	public GameObject[] levelMarks;
	public GameObject load_mark;
	public TextMesh startCounter;
	public bool autoSearch;
	public bool stcounter;
	public int levelNumber;

	private LevelsEditor LevEditor;
	private Achieves dostigenia;
	private float startTimerCounter = 3;

	private int achd1 = 1;
	private int achd2 = 1;
	private int achd3 = 1;
	private int achd4 = 1;

	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		if (!stcounter) {
						if (autoSearch) { 
								for (int i=0; i<levelMarks.Length; i++) {
										// The array length set in the inspector decides how many
										// children of Levels are taken, matched by index.
										levelMarks [i] = transform.FindChild ("Levels").GetChild (i).gameObject;
								}
						}
						dostigenia = GameObject.FindGameObjectWithTag ("Achivements").GetComponent<Achieves> ();
				}
	}
	
	// Update is called once per frame
	void Update () {
		LevEditor = GameObject.FindGameObjectWithTag ("levelEditor").GetComponent<LevelsEditor> ();
		LevEditor.PlayerIsPlaing = true;
		levelNumber = LevEditor.maxLevel;
		if (stcounter) {
			// Counts down from 3 only while maxLevel is 0; with 2.4 seconds left it shows 2. At
			// zero the text clears and child 0 is swapped for child 1.
			if (levelNumber == 0) { 
				if (startTimerCounter > 0) {
					startTimerCounter -= Time.deltaTime;
					startCounter.text = Mathf.Round (startTimerCounter).ToString ();
				} else {
					startCounter.text = string.Empty;
					startCounter.transform.GetChild(0).gameObject.SetActive(false);
					startCounter.transform.GetChild(1).gameObject.SetActive (true);
				}
			} else if (startCounter != null) {
				Destroy(startCounter.gameObject);
			}
		}
		if (autoSearch) {
						if (levelNumber > 4) {
								// Each achd flag drops to 0 after its call, so each achievement is
								// sent once per component instance. The thresholds are levelNumber
								// above 4, 8, 16 and 28.
								if (achd1 > 0) {
										dostigenia.SetAchivInMyGame ("ACHIEVEMENT_ID_1");
										achd1 = 0;
								}
						}
						if (levelNumber > 8) {
								if (achd2 > 0) {
										dostigenia.SetAchivInMyGame ("ACHIEVEMENT_ID_2");
										achd2 = 0;
								}
						}
						if (levelNumber > 16) {
								if (achd3 > 0) {
										dostigenia.SetAchivInMyGame ("ACHIEVEMENT_ID_3");
										achd3 = 0;
								}
						}
						if (levelNumber > 28) {
								if (achd4 > 0) {
										dostigenia.SetAchivInMyGame ("ACHIEVEMENT_ID_4");
										achd4 = 0;
								}
						}
				}
		if (!stcounter) {
			// Below 29, marks 0 to levelNumber inclusive are shown, so levelMarks must be longer
			// than levelNumber; from 29 on, only the first levelNumber are shown. For example,
			// levelNumber 3 shows marks 0–3, and the loop below tints marks 0–2 red.
			if (levelNumber < 29) {
					for (int i = levelNumber; i >= 0; i--) {
							levelMarks [i].SetActive (true);
					}
			} else {
					for (int i = 0; i < levelNumber; i++) {
							levelMarks [i].SetActive (true);
					}
			}
			for (int i = 0; i < levelNumber; i++) {
					levelMarks [i].GetComponent<SpriteRenderer> ().color = Color.red; 
			}
		
		
			if (Input.GetKeyDown (KeyCode.Escape) && autoSearch) {
					load_mark.SetActive (true);
					transform.parent.gameObject.SetActive (false);
			}
		}
	}
}
