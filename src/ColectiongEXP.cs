using UnityEngine;

public class ColectiongEXP : MonoBehaviour {
	public int addRang;
	public float step;
	public AudioClip ColectAudio;
	private GameSounds GmSounds;
	private GloabalVars GV;
	private bool colected;
	private int c = 1;
	private TutorialController TutCtrl;
	// Use this for initialization
	void Start () {
		GV = GameObject.FindGameObjectWithTag ("GlobalVars").GetComponent<GloabalVars> ();
		GmSounds = GameObject.FindGameObjectWithTag ("SoundsInGame").GetComponent<GameSounds> ();
		TutCtrl = GameObject.FindGameObjectWithTag ("TutorialController").GetComponent<TutorialController> ();
		// Lifetime grows with game speed.
		Destroy (gameObject, 10f * GV.SpeedOfGame);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0) {
						for (int i = 0; i < Input.touchCount; i++) {//В случае мульти тача
								Touch t = Input.touches [i];//В переменную записываем информацию о прикосоновении
								switch (t.phase) {//phase это параметр, который показывает какие действия были совершены с экраном
								case TouchPhase.Began://Происходит в момент прикоснавения
										// A tap counts when it lands within 2 world units of the
										// pickup.
										if (Vector2.Distance (Camera.main.ScreenToWorldPoint (t.position), transform.position) < 2) {
												GetComponent<Animator> ().enabled = false;
												colected = true;
										}
										break;
								}
						}
				} else {
						if (Input.GetMouseButtonDown (0)) {//Случай с нажатием лкм (на пк)
				if (Vector2.Distance (Camera.main.ScreenToWorldPoint (Input.mousePosition), transform.position) < 2) {
					GetComponent<Animator> ().enabled = false;
					colected = true;
				}
						}
				}
		// The magnet collects every pickup without a tap; c makes the sound play only once.
		if (colected || GV.magnitActivated) {
						if (c > 0) {
								GmSounds.PlaySound (ColectAudio, 0.5f);
								c = 0;
						}
						if (transform.localScale.x > 1.5f) {
								transform.localScale -= new Vector3 (transform.localScale.x * 0.05f, transform.localScale.y * 0.05f);
						}
						/* Двигаем объект в сторону счётчика опыта или кристаллов
			 * и удаляем объект.
			 */	
						if (addRang > 1) {
								transform.position = Vector2.MoveTowards (transform.position, GV.PlMoneysMark [0].transform.position, step * Time.deltaTime);
								// MoveTowards lands exactly on the target, so exact comparison
								// ends the flight.
								if (transform.position.y == GV.PlMoneysMark [0].position.y) {
										if (transform.position.x == GV.PlMoneysMark [0].position.x) {
												if (GV.doublecoinsact) {
														GV.PlExperience += addRang * 2;
												} else {
														GV.PlExperience += addRang;//Метод += плюсует текущее значение, а не перезаписывает его
												}
												Destroy (gameObject);
										}
								}
						} else {
								transform.position = Vector2.MoveTowards (transform.position, GV.PlMoneysMark [1].transform.position, step * Time.deltaTime);
								if (transform.position.y == GV.PlMoneysMark [1].position.y) {
										if (transform.position.x == GV.PlMoneysMark [1].position.x) {
												GV.Cristals += addRang;
												Destroy (gameObject);
										}
								}
						}
				}
		/* Объект само уничтожается, если окончилась игра или 
		   * после обучения чтобы меньше грузить систему.
		   */
		if(GV.GameIsOver || TutCtrl.PodskazkaNumber == 11)
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy(){
		// Destroying a pickup during the tutorial jumps the tutorial to hint 11.
		if (!GV.TutorialIsOver) {
			TutCtrl.PodskazkaNumber = 11;
		}
	}
}
