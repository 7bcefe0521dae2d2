using UnityEngine;

/// <summary>
/// One script drives three button kinds: tap zone, pause, or speed cycle, chosen by TapZone and
/// pauseMark.
/// </summary>
public class GameSpeedChanger : MonoBehaviour {
	public float[] myValues;//Значение скоростей
	public Sprite[] marks;//Спрайты кнопки (показывают скорость игры)
	public bool pauseMark;//Это кнопка пауза?
	private GloabalVars myGlobV;//Глобальные переменные
	private GameSounds GmSounds;
	private AudioSource mus;
	private TutorialController TrlCt;
	public bool TapZone;//Это тап зона?
	private Vector3 startScale;
	private int valueNum = 1;//Значение кнопки(обычно это кнопка скорости игры)
	public AudioClip clickSound;
	public GameObject supPPart;//Эффекты для кнопки скорости игры
	public GameObject bonusObg;//Объект бонуса
	public GameObject pobg;//Объект кнопки скорости игры
	public GameObject[] warns;//Массив объектов конфигурируемых
	// Use this for initialization
	void Start () {
		startScale = transform.localScale;//Размер скейла кнопки
		myGlobV = GameObject.FindGameObjectWithTag ("GlobalVars").GetComponent<GloabalVars> ();
		GmSounds = GameObject.FindGameObjectWithTag ("SoundsInGame").GetComponent<GameSounds> ();
		mus = GameObject.FindGameObjectWithTag ("MusicInGame").GetComponent<AudioSource> ();//Music
		TrlCt = GameObject.FindGameObjectWithTag ("TutorialController").GetComponent<TutorialController> ();
	}
	void MyMouseDown () {
		GmSounds.PlaySound (clickSound, 1f);//Играем звук клика
		if (!myGlobV.TutorialIsOver) {
				TrlCt.PodskazkaNumber ++;//Обновляем индецифиактор обучения
		}
				if (TapZone) {//если кнопка это тап зона бота
			// Without a bonus object the tap zone resumes play and closes the bot configuration
			// warning; with one it only closes the bonus window.
			if(bonusObg == null)
			   {
						myGlobV.pause = false;//Включить игру
						if (myGlobV.WhatToDisable [0].activeInHierarchy) {//Если объект для конфигурации бота активен
								myGlobV.warningwin = false;//Выключить предупреждение активно
								myGlobV.WhatToDisable [0].SetActive (false);//Выключить объект
						}
				}
			else{
				myGlobV.bonuswinactiv = false;//Иначе если бонус не пуст, то выключить активный бонус
			}
						mus.UnPause ();//Включить музыку
				} else if (pauseMark) {//Если кнопка это пауза, то выключить музыку и начать паузу, выключить эффекты
						// Pause opens the bonus window instead when a bonus object is set and
						// neither pause nor warning is active.
						if (bonusObg != null && !myGlobV.pause && !myGlobV.warningwin) {
								myGlobV.bonuswinactiv = true;
						} else if (!myGlobV.bonuswinactiv && !myGlobV.warningwin) {
								myGlobV.pause = true;
						}
						mus.Pause ();
						supPPart.SetActive (false);
				} else {//Иначе если это скорость игры
			if(!myGlobV.bonuswinactiv){
						transform.localScale = startScale + new Vector3 (0.2f, 0.2f, 0.2f);
						// While paused a click only unpauses; the speed moves on only when not
						// paused.
						if (!myGlobV.pause) {
								GetComponent<SpriteRenderer> ().sprite = marks [valueNum];//Меняем спрайты
								myGlobV.SpeedOfGame = myValues [valueNum];//Меняем скорость
								// valueNum starts at 1, so the first click picks the second speed,
								// wrapping to 0 after the last.
								if (valueNum < myValues.Length - 1) {
										valueNum++;
								} else {
										valueNum = 0;//Чтение массива с значениями скорости
								}
						}
						if (myGlobV.pause) {
								mus.UnPause ();//Если была пауза, то она убирается
						}
						myGlobV.pause = false;
				}
		}
	}
	void Update () {
				if (!TapZone) {
						if (transform.localScale.x > startScale.x) {
								transform.localScale -= new Vector3 (1, 1, 1) * (Time.deltaTime / myGlobV.SpeedOfGame);
						}
				}
				//Пауза на кнопку esc
		if (myGlobV.TutorialIsOver && bonusObg == null && !myGlobV.warningwin && !myGlobV.bonuswinactiv && Input.GetKeyDown (KeyCode.Escape) && pauseMark) {
						myGlobV.pause = !myGlobV.pause;
						if (myGlobV.pause) {
								mus.Pause ();	
						} else {
								mus.UnPause ();
						}
						foreach (GameObject a in warns) {
								a.SetActive (false);
						}
						supPPart.SetActive (false);
						pobg.SetActive (true);
			}
			
	}
}
