/*
 * Background music that survives scene loads: it starts on a random track, then steps through
 * MusicTracks in order and wraps to the first.
 */
using UnityEngine;

public class MusicInGame : MonoBehaviour {

	private AudioSource MyAudio;
	public AudioClip[] MusicTracks;
	public float ASvol;
	private int musicNumber;

	private float tm;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this);
		MyAudio=GetComponent<AudioSource>();
		musicNumber=Random.Range(0,MusicTracks.Length);
		MyAudio.clip=MusicTracks[musicNumber];
		MyAudio.Play();

	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale>0f){
		// Dividing by timeScale gives real seconds even when the game is slowed; at timeScale 0
		// the timer pauses.
		tm+=Time.deltaTime/Time.timeScale;
	}
		if(tm>MusicTracks[musicNumber].length){
			if(musicNumber<MusicTracks.Length-1){
			musicNumber+=1;
			}else{
				musicNumber=0;
			}
			MyAudio.clip=MusicTracks[musicNumber];
			MyAudio.Play();
			tm=0;
		}

		if(Application.loadedLevelName=="GameScene"){
		// Music is quieter in GameScene, at ASvol/1.5.
		GetComponent<AudioSource>().volume=ASvol/1.5f;
		}else{
		GetComponent<AudioSource>().volume=ASvol;
		}
	}
}
