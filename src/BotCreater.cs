/*
 * Lets the player queue zombie spawns and then releases them one at a time. A click, or a held
 * drag that repeats every 0.2 real seconds, buys one unit if all of these hold: there is enough
 * money, the game is not over, one PlMozgi slot is free, and the shared botCreateQueue is below
 * maxQueue. The cap is 1 during the tutorial and 5 after it. Update counts WaitPromegutok down.
 * When it drops below zero, one random prefab spawns at a random point, both queues shrink by one,
 * and the countdown restarts if units remain.
 */
using UnityEngine;

public class BotCreater : MonoBehaviour {
	public GameObject[] ZombiePrefabs;
	public Transform[] spPoints;
	public GloabalVars GB;
	public int cost;
	private GameSounds GmSounds;
	private GloabalVars GlobVar;
	public int MyNumber;
	public float WaitPromegutok;
	private float StartWaitPromegutok;
	public TextMesh queueTextMesh;
	/* Gui stuff (quene count and anim), tutorial, spawn sound
	*/
	private int queue;
	private bool playAnim;
	private bool countZadergka;
	public AudioClip[] ZMSpAudio;
	private TutorialController TC;
	private bool zadergkaOver = true;
	private Animator myAnim;
	private int maxQueue;
	private float ydergTimer;
	// Use this for initialization
	void Start () {
		StartWaitPromegutok = WaitPromegutok;
		TC = GameObject.FindGameObjectWithTag ("TutorialController").GetComponent<TutorialController> ();
		GmSounds = GameObject.FindGameObjectWithTag ("SoundsInGame").GetComponent<GameSounds> ();
		GlobVar = GameObject.FindGameObjectWithTag ("GlobalVars").GetComponent<GloabalVars> ();
		myAnim = GetComponentInChildren<Animator> ();
		// One animation cycle lasts one wait period; for example, a 2 second wait gives a speed of
		// 0.5.
		myAnim.speed = 1.0f / WaitPromegutok;
	}

	void MyMouseDown(){
		if(GB.PlMoney >= cost && !GB.GameIsOver && (GB.MaxPlMozgi - GB.PlMozgi) >= 1 && GB.botCreateQueue < maxQueue)
		{
				queue ++;
				GB.botCreateQueue++;
				GB.PlMoney-= cost;
				GB.PlMozgi ++;
				GmSounds.PlaySound(ZMSpAudio[0], 1f);
				// A countdown only starts when none is running; a unit bought mid-cycle waits for
				// a later cycle.
				if(zadergkaOver)
				{
					countZadergka = true;
					zadergkaOver = false;
				}
		}
	}
	void MyMouseDrag(){
		if (Time.timeScale != 0) {
				// Dividing by timeScale turns scaled time into real time, so the repeat rate
				// ignores game speed; while paused the timer does not advance.
				ydergTimer += Time.deltaTime / Time.timeScale;
		}
		if (ydergTimer > 0.2f) {
						if (GB.PlMoney >= cost && !GB.GameIsOver && (GB.MaxPlMozgi - GB.PlMozgi) >= 1 && GB.botCreateQueue < maxQueue) {
								queue++;
								GB.botCreateQueue++;
								GB.PlMoney -= cost;
								GB.PlMozgi++;
								GmSounds.PlaySound (ZMSpAudio [0], 1f);
								if (zadergkaOver) {
										countZadergka = true;
										zadergkaOver = false;
								}
						}
						ydergTimer = 0;
				}
	}
	void Update () {
		if(!GlobVar.TutorialIsOver)
		{
			maxQueue = 1;
		}
		else
		{
			maxQueue = 5;
		}
		myAnim.SetBool ("StartAnim", playAnim); //Set animation
		if (queue > 0) {
			queueTextMesh.text = queue.ToString () + "x";
		} else {
			queueTextMesh.text = string.Empty;
		}
		if(countZadergka)
		{
			WaitPromegutok-= Time.deltaTime;
			playAnim = true;
		}
		else
		{
			playAnim = false;
		}
		
		if(WaitPromegutok < 0)
		{
			zadergkaOver = true;
			countZadergka = false;
			/* Tutorial and sound
			   */
			if(!GB.TutorialIsOver)
			{
				TC.PodskazkaNumber ++;
				// During the tutorial each spawn advances the hint and freezes the game.
				Time.timeScale = 0f;
			}
			GmSounds.PlaySound(ZMSpAudio[1], 1f);
			//Clon
			int sp = Random.Range(0, spPoints.Length);
			Instantiate(ZombiePrefabs[Random.Range(0, ZombiePrefabs.Length)], spPoints[sp].position,spPoints[sp].rotation);
			// A stClick of 0 means no spawner has released yet; a release by a different MyNumber
			// clears MonotonCreateUnits.
			if(GlobVar.stClick == 0)
			{
				GlobVar.stClick = MyNumber;
			}
			else if(GlobVar.stClick != MyNumber)
			{
				GlobVar.MonotonCreateUnits = false ;
			}
			/* Minusing queue count and setting default wait time to 
			 * start procces. After queue == 0, start will be stoped
			 */
			queue --;
			GB.botCreateQueue--;
			playAnim = false;
			if(queue > 0)
			{
				// zadergkaOver was set true above, so this always restarts the countdown while
				// units remain.
				if(zadergkaOver)
				{
					zadergkaOver = false;
					countZadergka = true;		
				}
			}
			WaitPromegutok = StartWaitPromegutok;
			/* End minusing
			*/
		}
	}
}
