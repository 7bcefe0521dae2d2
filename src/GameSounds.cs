/*
 * Plays sound effects through one AudioSource that survives scene loads; other scripts call its
 * play methods. Each frame it mutes when the options controller's SoundsEnable is off, and sets
 * the volume to ASSSvol in GameScene or ASSSvol/1.2 elsewhere.
 */
using UnityEngine;

public class GameSounds : MonoBehaviour {
	private AudioSource AUS;
	private OptionsControlller optCtrl;
	public float ASSSvol;

	public AudioClip[] standatButon;


	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this);
		optCtrl=GameObject.FindGameObjectWithTag("OptinosController").GetComponent<OptionsControlller>();
		AUS=GetComponent<AudioSource>();

	}
	
	// Update is called once per frame
	void Update () {
		AUS.mute=!optCtrl.SoundsEnable;
	if(Application.loadedLevelName=="GameScene"){
		GetComponent<AudioSource>().volume=ASSSvol;
		}else{
		GetComponent<AudioSource>().volume=ASSSvol/1.2f;
		}
		
	}

	public void PlaySound(AudioClip soundToPlay,float volume){
		AUS.PlayOneShot(soundToPlay,volume);
	}

	public void PlaySoundsOneShot(AudioClip[] soundsToPlay,float volume){
		for(int i=0;i<soundsToPlay.Length;i++){
		AUS.PlayOneShot(soundsToPlay[i],volume);
		}
	}

	public void StButPlay(int masNum,float volume){
		// masNum must be a valid index into standatButon.
		AUS.PlayOneShot(standatButon[masNum],volume);
	}
}
