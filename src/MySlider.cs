/*
 * Drives a draggable slider handle that edits one setting picked by targPerem: one of two camera
 * speeds on OptionsControlller, music volume on MusicInGame, or sound volume on GameSounds. Start
 * turns the setting into a whole percentage and places the handle that fraction of distance to the
 * right of minValObg. Each frame, Update writes the percentage back to the setting, shows it, then
 * recomputes it from the handle position. Dragging moves the handle to the mouse x.
 */
using UnityEngine;

public class MySlider : MonoBehaviour {

	public TextMesh ValueText;
	public LineRenderer Background;
	public float distance;
	public enum TargetPeremennaia
	{
		CamSpeedChanging1,
		CamSpeedChanging2,
		MusicVolumeChange,
		SoundVolumeChange
	}
	public MySlider.TargetPeremennaia targPerem;
	public Transform minValObg;

	private OptionsControlller optControl;
	private GameSounds GmSnds;
	private MusicInGame Mus;

	private float mainValue;

	private float minValue;
	private int ProcentsValue;

	private Vector3 mousePos;
	private float tm=0.2f;


	void Start () {
		optControl = GameObject.FindGameObjectWithTag ("OptinosController").GetComponent<OptionsControlller> ();
		GmSnds = GameObject.FindGameObjectWithTag ("SoundsInGame").GetComponent<GameSounds> ();
		Mus = GameObject.FindGameObjectWithTag ("MusicInGame").GetComponent<MusicInGame> ();
		if(targPerem==MySlider.TargetPeremennaia.CamSpeedChanging1)
		{
			ProcentsValue=Mathf.RoundToInt(optControl.camMoveSpeed1*100);
		}
		if(targPerem==MySlider.TargetPeremennaia.CamSpeedChanging2)
		{
			ProcentsValue=Mathf.RoundToInt(optControl.camMoveSpeed2*100);
		}
		if(targPerem==MySlider.TargetPeremennaia.MusicVolumeChange)
		{
		ProcentsValue=Mathf.RoundToInt(Mus.ASvol*100);
		}
		if(targPerem==MySlider.TargetPeremennaia.SoundVolumeChange)
		{
			ProcentsValue=Mathf.RoundToInt(GmSnds.ASSSvol*100);
		}
		minValue = minValObg.position.x;
		transform.position = new Vector3(minValue+(ProcentsValue/100f)*distance,transform.position.y,transform.position.z);
	}
	void Update () {
		// The stored percentage is written and shown before it is recomputed, so the setting lags
		// the handle by one frame.
		minValue = minValObg.position.x;
		if (targPerem == MySlider.TargetPeremennaia.CamSpeedChanging1) {
			 optControl.camMoveSpeed1=(float)ProcentsValue/100;
		}
		if (targPerem == MySlider.TargetPeremennaia.CamSpeedChanging2) {
			optControl.camMoveSpeed2=(float)ProcentsValue/100;
		}
		if (targPerem == MySlider.TargetPeremennaia.MusicVolumeChange) 
		{
			Mus.ASvol=(float)ProcentsValue/100;
		}
		if (targPerem == MySlider.TargetPeremennaia.SoundVolumeChange) 
		{
			GmSnds.ASSSvol=(float)ProcentsValue/100;
		}
		ValueText.text=ProcentsValue.ToString()+"%";
		// A handle at minValue plus half of distance gives 50.
		ProcentsValue = Mathf.RoundToInt(100*((transform.position.x-minValue)/distance));
		// A zero result becomes 1, so the setting never reaches exactly zero.
		if(ProcentsValue==0)
		{
			ProcentsValue=1;
		}
		mainValue = transform.localPosition.x;
		// The bar's end point follows the handle's local x, offset by 1.685.
		Background.SetPosition(1,new Vector3(1.685f+mainValue,0,0));
	}

	void OnMouseDrag()
	{
		tm+=Time.deltaTime;
		// Plays the drag sound at most once per 0.2 seconds of dragging. OnMouseUp resets tm to
		// 0.2, so the next drag plays it at once.
		if (tm > 0.2f) {
			GmSnds.StButPlay (1, 1f);
			tm = 0;
		}
		mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3(mousePos.x,transform.position.y,transform.position.z);
		// Keeps the handle between -1.55 and 1.55 in local x.
		if(transform.localPosition.x>1.55f)
		{
			transform.localPosition= new Vector3(1.55f,transform.localPosition.y,transform.localPosition.z);
		}
		if(transform.localPosition.x<-1.55f)
		{
			transform.localPosition=new Vector3(-1.55f,transform.localPosition.y,transform.localPosition.z);
		}
	}

	void OnMouseUp()
	{
		tm = 0.2f;
	}
}
