/*
 * An upgrade button with four roles set by flags. Magnet, double coins and brain park are bought
 * with crystals, taken from the level's count first and then from the global count; magnet and
 * double coins can be bought once, brain park any number of times. The warning role closes its own
 * window. With no flag set, it spends experience to raise MaxPlMozgi by 5 and recomputes its own
 * cost through upregex.
 */
using UnityEngine;

public class UpgradesInGame : MonoBehaviour {

	public float requiredExp;
	public GameObject Error;
	public GameObject Error2;
	public Transform erSpPooint;

	public AudioClip[] uiclick;

	public bool magnetactivator;
	public bool doublecact;
	public bool brainparkactivator;
	public bool warndeact;
	private GloabalVars GloVa;
	private LevelsEditor YrE;
	private AudioSource mus;
	private GameSounds GmSounds;
	private GameObject err;
	private TutorialController TCt;

	// Use this for initialization
	void Start () {
		GloVa = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
		GmSounds = GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
		TCt = GameObject.FindGameObjectWithTag("TutorialController").GetComponent <TutorialController>();
		mus = GameObject.FindGameObjectWithTag("MusicInGame").GetComponent <AudioSource>();
		YrE = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
		// In ENDLESS mode, the plain upgrade recomputes its cost at startup from the current
		// MaxPlMozgi.
		if(!magnetactivator && !brainparkactivator && !doublecact && !warndeact && YrE.modchanged == "ENDLESS"){
						upregex ();
				}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (err != null) {
			if (err.GetComponent<TextMesh> ().color.a > 0) {
				err.GetComponent<TextMesh> ().color -= new Color (0, 0, 0, 0.01f);
			}
		}
	}

	void MyMouseDown(){
		if (magnetactivator || brainparkactivator || doublecact) {
			// Affordability counts level and global crystals together. Payment comes from level
			// crystals when they cover the full price; otherwise they are spent first and global
			// crystals pay the rest.
			if ((YrE.cristals + GloVa.Cristals) >= requiredExp) {
				if (brainparkactivator || (magnetactivator && !GloVa.magnitActivated) || (doublecact && !GloVa.doublecoinsact)) {
										if (!GloVa.TutorialIsOver && TCt.PodskazkaNumber < TCt.Podskazki.Length - 1) {
												TCt.PodskazkaNumber += 1;
										}
										// Example: price 50 with 30 level and 40 global crystals.
										// Level crystals fall short, so global pays 50 - 30 = 20,
										// leaving 20, and level drops to 0.
										if ((YrE.cristals - requiredExp) >= 0) {
												YrE.cristals -= Mathf.RoundToInt (requiredExp);
										} else {
												GloVa.Cristals -= Mathf.RoundToInt (requiredExp) - YrE.cristals;
												YrE.cristals = 0;
										}
										
										if (magnetactivator) {
											GloVa.magnitActivated = true;
										}

										if (doublecact) {
											GloVa.doublecoinsact = true;
										}

										if (brainparkactivator) {
											GloVa.PlMoney += 2000;
										}
										
										GmSounds.PlaySound(uiclick[0], 1.0f);
										mus.UnPause ();
										// A purchase also resumes the music and clears the
										// bonus-window flag.
										GloVa.bonuswinactiv = false;
								} else {

										GmSounds.PlaySound (uiclick [1], 1.0f);
										if (err != null) {
												GameObject.Destroy (err);
										}
			
										// For an item already active, Error2 shows when level
										// crystals alone cover the price, and Error shows
										// otherwise.
										if (YrE.cristals >= requiredExp) {
												err = Instantiate (Error2, erSpPooint.position, erSpPooint.rotation) as GameObject;		
										} else {
												err = Instantiate (Error, erSpPooint.position, erSpPooint.rotation) as GameObject;
										}
										GameObject.Destroy (err, 3.0f);
					
								}
			}
			else{
												GmSounds.PlaySound (uiclick [1], 1.0f);
												if (err != null) {
														GameObject.Destroy (err);
												}
						
												if (YrE.cristals >= requiredExp) {
														err = Instantiate (Error2, erSpPooint.position, erSpPooint.rotation) as GameObject;		
												} else {
														err = Instantiate (Error, erSpPooint.position, erSpPooint.rotation) as GameObject;
												}
												GameObject.Destroy (err, 3.0f);
						
											}

		}

		else if (warndeact) {
			GloVa.warningwin = false;
			mus.UnPause();
			gameObject.SetActive(false);
		}

		else if (GloVa.PlExperience >= requiredExp) {
			// The hint stops at the last one, as the tutorial arrows do.
			if (!GloVa.TutorialIsOver && TCt.PodskazkaNumber < TCt.Podskazki.Length - 1) {
				TCt.PodskazkaNumber += 1;
						}
			GloVa.PlExperience -= Mathf.RoundToInt (requiredExp);
			GloVa.MaxPlMozgi += 5;			
			upregex();			
			GmSounds.PlaySound(uiclick[0], 1.0f);
		} else {				
			if (err != null) {
				GameObject.Destroy (err);
			}
			err = Instantiate (Error, erSpPooint.position, erSpPooint.rotation) as GameObject;
			GameObject.Destroy (err, 3.0f);
			GmSounds.PlaySound(uiclick[1], 1.0f);
		}
	}

	private void upregex(){
		// Adds n times a rounded step, where n = MaxPlMozgi/5 - 1 and step = round(0.5 × 1.2^n) ×
		// 100. With MaxPlMozgi 20, n = 3 and 0.5 × 1.728 = 0.864 rounds to 1, so 300 is added;
		// with MaxPlMozgi 5, n = 0 and the cost stays.
		requiredExp = Mathf.RoundToInt(requiredExp + ((GloVa.MaxPlMozgi/5) - 1) * (Mathf.RoundToInt(50 * Mathf.Pow(1.2f, (GloVa.MaxPlMozgi/5) - 1) / 100) * 100));
		if (requiredExp >= 1000) {
			// Here Error2's text serves as the price label, shown in thousands from 1000 up: 2350
			// shows as "2.3k".
			Error2.GetComponent<TextMesh> ().text = (((Mathf.Floor (requiredExp / 100) * 100) / 1000)).ToString () + "k";
		} else {
			Error2.GetComponent<TextMesh> ().text = requiredExp.ToString ();
		}
		
	
	}
}
