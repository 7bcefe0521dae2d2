/*
 * Opens a power panel when clicked while ready and not paused, and runs the cooldown that
 * SuperPower starts after a purchase. SuperPower clears PowerIsReady and sets startCountKD. Update
 * then counts KoolDown down from 10 seconds, shrinks a child LineRenderer as a progress bar and,
 * at zero, makes the power ready again.
 */
using UnityEngine;

public class SuperPowerEnabler : MonoBehaviour {

	public bool PowerIsReady = true;
	public GameObject SupPowerObect;
	public float MeshValueMaxPos;
	public Color startCol;
	public Color ClickedCol;
	public bool startCountKD;
	public AudioClip SPSound;
	GameSounds GmSounds;
	private GloabalVars GlobalVar;
	private float KoolDown = 10;
	private float startKdTimer;
	private TutorialController TuCtrl;
	int l = 1;

	void Start () {
		GlobalVar = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent <GloabalVars>();
		GmSounds = GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
		TuCtrl = GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>();
		startKdTimer = KoolDown;
	}

	void Update () {
		if (startCountKD) {
			if(KoolDown > 0){
				KoolDown -= Time.deltaTime;
				// now runs from 0 to 1: after 2.5 of 10 seconds it is 0.25, placing the line end
				// at 0.75 of MeshValueMaxPos.
				float now = (startKdTimer-KoolDown)/startKdTimer;
				GetComponentInChildren<LineRenderer>().SetPosition(1, new Vector3(MeshValueMaxPos - now * MeshValueMaxPos, 0, 0));
			}
			else if(l > 0){
				GetComponentInChildren<LineRenderer>().SetPosition(1, new Vector3(MeshValueMaxPos, 0, 0));
				KoolDown = startKdTimer;
				PowerIsReady = true;
				startCountKD = false;
				l = 0;
			}
		
		}
	}

	void MyMouseDown(){
		if (PowerIsReady && !GlobalVar.pause) {
			GmSounds.PlaySound(SPSound, 1.0f);
			GetComponentInChildren<SpriteRenderer>().color = ClickedCol;
			SupPowerObect.SetActive (true);
			if(!GlobalVar.TutorialIsOver){
				TuCtrl.PodskazkaNumber++;
			}
			l = 1;
		}
	}

	void OnMouseUp(){
		GetComponentInChildren<SpriteRenderer>().color = startCol;
	}
}
