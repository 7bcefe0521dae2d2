using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

// ИИ создания ботов и активации оружия базы.

public class BotSpawnerAI : MonoBehaviour {

	public GameObject[] AllZombiePrefabs; // массив префабов ботов.
	public GameObject[] CurZombiePrefabs; // их реальное содержимое
	public GameObject[] voorugenie;       // оружие: фейерверк, ракеты, огнемет
	public Transform[] SpawnPoints;		  // координаты спавна обычных ботов
	public Transform[] voourgSPP;		  // координаты спавна спец юнитов
	public float[] waitPromegutki;		  // интервалы создания ботов
	
	private GameSounds GmSounds;
	private int maxWaveNum; // переменная для определения максимального количества волн в уровне.

	private LevelsEditor YrovenEditor;

	
	private GloabalVars GloabVa;

	public int createdUnits; // переменная для работы с MaxAmountOfUnitsInScene
	
	private AudioSource mmus;
	
	private int RegionNum;	// переменная для чередования локаций
	



	/* Параметры сложности  */
	
	private int maxAOUISExtra;			    // максимальное количество ботов на сцене одновременно во время атаки игрока
	private int maxAmountOfUnitsInScene;    // макс. кол. ботов одновременно

	private float WTBWNormal = 4f;		  // параметр вермени между волнами
	private float WTBWExtra = 2f;		  // -||- во время атаки игрока

	public  AudioClip[] rocketsSounds;	  // звуки

	private int maxAOUISNormal = 20;

	public TowerHP myBaseTower;			  // Хп игрока

	private float WaitTimeBetweenWaves;
	private List<Transform> Targs = new List<Transform>();

	private int masiveAddMaxRange = 1;   // параметры усиления ботов. До этого момента они лишь количество увеличивали. 
										 // Сам я их корректировал по ощущениям.

	private float maxWeakBots = 2.0f;	 // маленьких подороже
	private float maxStrongBots = 1f;	 // большие бабахи за одну создают отходной от своей жизни, не надо перебарщивать.
	private int waveNumber = 1;			// номер волны, ибо с каждой волной параметры немного меняются


	private int maxOpenLenth = 4;  // использую в двойном качестве. определяет самый сильный вид бота.  
	private int K2 = 1;			 // нужен для того чтобы плавно усиливать ботов.

	private int rezervGas = 1;
	private int rezervFireGun = 2;

	// на старт. тут не так уж и много публичных переменных. все их значения выбираются или сразу задаются в коде,
	// или же переназначаются в зависимости от обстоятельств.

	private GameObject smokeObg;

	int createdWeakBots;
	int createdStrongBots;
	private int numInMassive = 0;

	public GameObject[] warningsaboutskils;
	

	private float bossTimer = 0f;
	private float bossTimer2 = 0f;
	private float smTm = 0f;

	private bool RocketLaunched = false;
	private float rctimer;
	
	private float etm;

	private float lasthp;
	private float stthp;

	private int curRockets = 0;
	private int rokzapas = 0;
	private bool smokeEn = false;

	void Start () {
		GloabVa = GameObject.FindGameObjectWithTag ("GlobalVars").GetComponent<GloabalVars> ();
		YrovenEditor = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
		
		
		GmSounds = GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
		mmus = GameObject.FindGameObjectWithTag("MusicInGame").GetComponent<AudioSource>();
		
		
		
		
		// Region is only chosen from the level outside ModeType; levels 1..3 keep region 0, and
		// levels above 24 go back to region 2.
		if (!GloabVa.ModeType){
			if (YrovenEditor.CurrentLevel > 24)
				RegionNum = 2;
			else if (YrovenEditor.CurrentLevel > 20)
				RegionNum = 3;
			else if (YrovenEditor.CurrentLevel > 13)
				RegionNum = 2;
			else if (YrovenEditor.CurrentLevel > 3)
				RegionNum = 1;
		}
		
		
		// Each region owns a block of five prefabs in AllZombiePrefabs, so slot i of region R is
		// entry i + 5*R; with five slots and region 3 this reads entries 15..19, and
		// AllZombiePrefabs must hold at least 5*(max region)+CurZombiePrefabs.Length entries.
		for (int i =0; i < CurZombiePrefabs.Length; i++){
			CurZombiePrefabs[i] = AllZombiePrefabs [i+5*RegionNum];
		}
		



		
		if (GloabVa.TutorialIsOver){
			
		
			
			
			// Timers store a moment in game seconds; the boss check fires once that moment is more
			// than eventInterval seconds ahead of the clock, so starting 60 and 30 seconds ahead
			// gives the first boss and first weapon shortly after the level begins.
			bossTimer = GloabVa.MinsInGame * 60f + GloabVa.SecondsInGame + 60f;
			bossTimer2 = GloabVa.MinsInGame * 60f + GloabVa.SecondsInGame + 30f;
			
			lasthp = myBaseTower.THP;
			stthp = myBaseTower.THP;
			
			
			if (!GloabVa.ModeType){
				
				if (YrovenEditor.CurrentLevel == 1){
					warningsaboutskils[0].SetActive(true);
					GloabVa.warningwin = true;
						mmus.Pause ();
				}
				
				if (YrovenEditor.CurrentLevel == 4){
					warningsaboutskils[1].SetActive(true);
					GloabVa.warningwin = true;
					mmus.Pause ();
				}
				
				
				if (YrovenEditor.CurrentLevel > 3){
				
					voorugenie[2].SetActive(true);
					voorugenie[3].SetActive(true);
				}
				
				if (YrovenEditor.CurrentLevel == 7){
					warningsaboutskils[2].SetActive(true);
					GloabVa.warningwin = true;
					mmus.Pause ();
				}
				
				if (YrovenEditor.CurrentLevel == 5 || YrovenEditor.CurrentLevel == 12 || YrovenEditor.CurrentLevel == 20 ){
					// The tip for these levels is shown only while voits.gd is absent from
					// persistent data.
					if (!File.Exists (Application.persistentDataPath + "/voits.gd")){
					warningsaboutskils[3].SetActive(true);
					GloabVa.warningwin = true;
					mmus.Pause ();
					}
				}
				
				
			}
			
			else {
				
				voorugenie[2].SetActive(true);
				voorugenie[3].SetActive(true);
				
			}
			
			
		}
		
		StartCoroutine (ZomCr()); // создаем ботов
	}

	// здесь более координально происходит всё действие скрипта. точнее, закипает каша из переменных, 
	//корректирующих условиях, тригерах и создание ботов.
	void Update () {
		
		
		// Strongest unlocked slot grows with the level: level 1 gives round(0.8)=1, level 5 gives
		// round(1.6)=2, level 15 gives round(3.6)=4; above 15 it keeps its last value.
		if (YrovenEditor.CurrentLevel <= 15)
		maxOpenLenth = Mathf.RoundToInt(YrovenEditor.CurrentLevel / 5.0f + 0.6f);
			
		
		
		// In ModeType the prefab set is re-rolled every frame from regions 0..3 (Random.Range
		// upper bound is exclusive), so each spawn may come from a different region.
		if (GloabVa.ModeType)
		for (int i = 0; i < CurZombiePrefabs.Length; i++){
				CurZombiePrefabs [i] = AllZombiePrefabs [i + 5 * Random.Range(0,4)];
				
			}
		
		
		// Unit cap is MaxPlMozgi, doubled in GOD, plus 5 per whole extra minute in ENDLESS; with
		// MaxPlMozgi 20 and 2:30 extra time ENDLESS gives 20 + 150/60*5 = 30 via integer division.
		maxAOUISNormal = GloabVa.MaxPlMozgi + GloabVa.MaxPlMozgi *(YrovenEditor.modchanged == "GOD" ? 1 : 0) + Mathf.RoundToInt(GloabVa.dopmin * 60f + GloabVa.dopsec)/ 60 * 5 * (YrovenEditor.modchanged == "ENDLESS" ? 1 : 0);
		maxAOUISExtra = maxAOUISNormal + 5;
			
			
			
			
			
			
		// Dead targets leave null entries that are removed here, from the end so that none is
		// skipped.
		for (int i = Targs.Count - 1; i >= 0; i--){
			
			if (Targs[i] == null){
				
				Targs.RemoveAt(i);
				
			}
			
		}
		
		
		// Any unit inside the trigger counts as an attack on the base: raise the cap by 5 and
		// halve the wait between waves.
		if (Targs.Count > 0){
			maxAmountOfUnitsInScene = maxAOUISExtra;
			WaitTimeBetweenWaves = WTBWExtra;
		}
		else {
			maxAmountOfUnitsInScene = maxAOUISNormal;
			WaitTimeBetweenWaves = WTBWNormal;
			
		}
		
		
		
		if (GloabVa.TutorialIsOver){
			
			if (YrovenEditor.modchanged == "ENDLESS")
				if (GloabVa.PlMozgi > 0 && createdUnits / GloabVa.PlMozgi > 5){
					if(!GloabVa.zombasedamaged)
						etm += Time.deltaTime;
						else
						etm = 0;
					// After 20 seconds without zombasedamaged set, fire gas or rockets at random
					// and restart the count.
					if (etm > 20){
						
						
						
						int itsG = Random.Range(0, 2);
						if (itsG == 1){
							if (GameObject.Find ("Smoke") == null)
								activarevoorug("gas");
						}
						else activarevoorug("rockets");
						
						etm = 0;
					}
				}
			
				if (GameObject.Find ("Smoke") == null)
					{
					
					
					// Gas fires again whenever the tower has lost more than half its starting HP
					// since the last gas; lasthp then moves to the current HP.
					if (lasthp - myBaseTower.THP > stthp / 2){
						
						activarevoorug("gas");
						lasthp = myBaseTower.THP;
						
					}
					// Reserves make these crowd responses one-off: one gas and two flamethrowers
					// per scene.
					if (Targs.Count > 14 && rezervGas > 0){
							
						activarevoorug("gas");
						rezervGas--;
					}
						
					
					}
				
				if (Targs.Count > 4 && rezervFireGun > 0 && !voorugenie[2].GetComponent<ZomKillSmoke>().GunActivated){
						
						activarevoorug("firegun");
						rezervFireGun --;
					}
				
			
			
				// Interval in seconds between boss and weapon events: 60 normally, 30 in GOD,
				// minus 10 per extra ENDLESS minute, never below 10.
				int eventInterval = 60 - 30 * (YrovenEditor.modchanged == "GOD" ? 1 : 0) - Mathf.RoundToInt(GloabVa.dopmin * 60f + GloabVa.dopsec)/ 60 * 10 * (YrovenEditor.modchanged == "ENDLESS" ? 1 : 0);
					if (eventInterval < 10)
						eventInterval = 10;

			


			if (bossTimer2 - ( GloabVa.MinsInGame * 60 + GloabVa.SecondsInGame) > eventInterval){

				


				// Roll 0..29: with a big crowd and no smoke, 21..29 gives gas, else flamethrower;
				// otherwise 13..29 gives rockets when none are queued, 4..12 flamethrower, 0..3
				// gas if no smoke exists.
				int roll = Random.Range(0, 30);

				if (Targs.Count > 14 && GameObject.Find ("Smoke") == null){

					if (roll > 20)
						
						activarevoorug("gas");
					
					else
						
						activarevoorug("firegun");
					
				}

				else if (roll > 12 && rokzapas == 0)

						activarevoorug("rockets");

					else

						if (roll > 3)

							activarevoorug("firegun");
						
						else

							if (GameObject.Find ("Smoke") == null)

								activarevoorug("gas");
				
				
				bossTimer2 = GloabVa.MinsInGame * 60 + GloabVa.SecondsInGame;
			}
			

			


			if (bossTimer - ( GloabVa.MinsInGame * 60 + GloabVa.SecondsInGame) > eventInterval){


				
				// The boss is the strongest unlocked slot, so maxOpenLenth must stay below
				// CurZombiePrefabs.Length.
				CreateBot(maxOpenLenth, 1);
				
				
				bossTimer = GloabVa.MinsInGame * 60 + GloabVa.SecondsInGame;
				
			}
			
			
			
			// Smoke is requested through a flag and spawned here, so several requests in one frame
			// make only one object.
			if (smokeEn){
				smokeObg = Instantiate (voorugenie[1], voourgSPP[1].position, voourgSPP[1].rotation) as GameObject;
				smokeObg.name = "Smoke";
				smTm = 0;
				
				smokeEn = false;
				
			}
			 
			if (smokeObg != null){
				// Smoke lifetime runs in game-speed-scaled time: it starts shrinking after 3 and
				// is destroyed after 6.
				smTm += Time.deltaTime / GloabVa.SpeedOfGame;
				if (smTm > 3){
					if (smokeObg.GetComponentInChildren<ParticleSystem>().startSize > 0)
						smokeObg.GetComponentInChildren<ParticleSystem>().startSize -= 0.1f;
					
				}
				if (smTm > 6 ){
					Destroy (smokeObg);
					
				}
				
			}
			
			
			// A salvo is 16 rockets, one per second; earlier rockets get a larger fltm cut, so
			// each follows a different arc. A new salvo only starts from the reserve once the
			// current one is finished.
			if (curRockets > 0){
				
				
				rctimer += Time.deltaTime;
				if (rctimer > 1){
					
					
					GameObject go;
					go = Instantiate (voorugenie[0], voourgSPP[0].position, voourgSPP[0].rotation) as GameObject;
					
					go.GetComponent<Bullet>().fltm -= (16 - curRockets) * 0.1f;
					
				
				curRockets--;
					
					GmSounds.PlaySound(rocketsSounds[1], 2);
					
					rctimer = 0;
				}
				
			}
			
			else if (rokzapas > 0){
				curRockets = 16;
				rokzapas--;
			}
		
		}
	}
	
	/// <summary>
	/// Each wave spawns weak bots of slot numInMassive, then strong ones of the next slot; both
	/// counts grow by 0.5 per wave. The coroutine restarts itself at the end instead of looping.
	/// </summary>
	private IEnumerator ZomCr(){ // создание ботов. работает очень легко. чем ближе к началу мало, слабые, но полезные и легкие в производстве, в конкце производится вёсь спектр созданий
		
		if (createdWeakBots < Mathf.Round(maxWeakBots)) {
			

			CreateBot(numInMassive, 0); // создаем ботов без параметра "default"
			
			
			yield return new WaitForSeconds(waitPromegutki[numInMassive]);
			createdWeakBots++;
		} else if (createdStrongBots < maxStrongBots) {
			
			
			// The slot is advanced once per cycle, and masiveAddMaxRange is re-armed only on
			// reset.
			if (masiveAddMaxRange > 0){ numInMassive++; masiveAddMaxRange = 0;} // после окончания создания больших ботов, создаем более сильных. Да, с каждой волной.
			


			CreateBot(numInMassive, 0);
			
			
			yield return new WaitForSeconds(waitPromegutki[numInMassive]);
			createdStrongBots++;
		} else {
			yield return new WaitForSeconds(WaitTimeBetweenWaves);
			
			maxStrongBots += 0.5f;
			maxWeakBots += 0.5f;
			waveNumber ++;
			
			// A stronger slot opens only while below maxOpenLenth and every second K2 step of
			// waves; otherwise the cycle falls back to slot 0.
			if (numInMassive < maxOpenLenth && waveNumber > 2 * K2) {	// определение вообще всего.
				
				K2++;
				createdStrongBots = 0;
				numInMassive++;
				
			}

			else {			//фаза сброса параметров.

				if (numInMassive > 0){
				createdWeakBots = 0;
				createdStrongBots = 0;
				K2 = 1;
				numInMassive = 0;
				masiveAddMaxRange = 1;
				}
				
				
			}
			

			
		}

	StartCoroutine (ZomCr());
	}

	// Функция создания ботов.
	void CreateBot(int NumInMas, int tp){ // numInMas - это номер бота, tp == 1 - создание босса

		// In ENDLESS, spawning waits until wavekil exceeds maxEndUnForWave, by 5 more for a boss.
		if (YrovenEditor.modchanged != "ENDLESS" || GloabVa.maxEndUnForWave < GloabVa.wavekil - tp * 5){

			if (tp == 0){
				// Bosses bypass this cap and are not counted in createdUnits.
				if (createdUnits < maxAmountOfUnitsInScene){ //вычисляет макс кол-во ботов на сцене, спавнит их
					// Position and rotation come from the same randomly picked point.
					int sp = Random.Range (0, SpawnPoints.Length);
					Instantiate (CurZombiePrefabs[NumInMas], SpawnPoints [sp].position, SpawnPoints [sp].rotation);
					
					createdUnits ++;
					
				}
			}
			
			if (tp == 1){
				
				
				
				
				GameObject BatlBo;
				int sp = Random.Range (0, SpawnPoints.Length);
				BatlBo = Instantiate (CurZombiePrefabs[NumInMas], SpawnPoints [sp].position, SpawnPoints [sp].rotation) as GameObject; // босс.
				
				// Bosses are 1.5x larger (the child "Corpse" too), with 3x HP, 1.5x attack speed,
				// 2x damage and 3x experience.
				BatlBo.transform.localScale = new Vector3(BatlBo.transform.localScale.x * 1.5f, BatlBo.transform.localScale.y * 1.5f, BatlBo.transform.localScale.z);
				
				 BatlBo.transform.GetChild(0).FindChild("Corpse").localScale = new Vector3(BatlBo.transform.GetChild(0).FindChild("Corpse").localScale.x * 1.5f, BatlBo.transform.GetChild(0).FindChild("Corpse").localScale.y * 1.5f, BatlBo.transform.GetChild(0).FindChild("Corpse").localScale.z);
				
				BatlBo.GetComponentInChildren<ZombieBehaviour>().MyHP = BatlBo.GetComponentInChildren<ZombieBehaviour>().MyHP * 3.0f;
				BatlBo.GetComponentInChildren<ZombieBehaviour>().atacSpeed = BatlBo.GetComponentInChildren<ZombieBehaviour>().atacSpeed * 1.50f;
				BatlBo.GetComponentInChildren<ZombieBehaviour>().Yron = BatlBo.GetComponentInChildren<ZombieBehaviour>().Yron * 2.0f;
				
				BatlBo.GetComponentInChildren<ZombieBehaviour>().expForMe = BatlBo.GetComponentInChildren<ZombieBehaviour>().expForMe * 3;
				
				BatlBo.GetComponentInChildren<ZombieBehaviour>().boss = true;
				
				
				
				
				
				
			} 
		}
	}


	private void activarevoorug(string whatTp){ // активация спец юнитов
		
		GmSounds.PlaySound(rocketsSounds[0], 2);
		
		// Levels above 6 and ENDLESS get the requested weapon; levels 4..6 always queue rockets
		// and treat gas as flamethrower; levels 1..3 get rockets only. A rocket request starts a
		// salvo when none is flying, else it waits in the reserve, which is capped at 4.
		if (YrovenEditor.CurrentLevel > 6 || YrovenEditor.modchanged == "ENDLESS"){
		
	if (whatTp == "rockets"){	// Запуск ракет.
		
		
		
		if (rokzapas < 4){
			if (curRockets == 0)
				curRockets = 16;
			else rokzapas++;
		}
		
			}
		
		
		if (whatTp == "gas"){	// активация дыма.
			
			smokeEn = true;
			
		}
		
		
		if (whatTp == "firegun")	// огнемет.
			
			for (int i = 0; i < 2; i++){
			
			// A second request on an already active flamethrower sets FireGunDeActive instead.
			if (!voorugenie[i + 2].GetComponent<ZomKillSmoke>().GunActivated){
				voorugenie[i + 2].GetComponent<ZomKillSmoke>().GunActivated = true;
			
			}
			else voorugenie[i + 2].GetComponent<ZomKillSmoke>().FireGunDeActive = true;
		}
		
		
			
		}
		
		else if (YrovenEditor.CurrentLevel > 3 || YrovenEditor.modchanged == "ENDLESS"){
			
			
			if (rokzapas < 4){
			if (curRockets == 0)
				curRockets = 16;
			else rokzapas++;
		}
			
			if (whatTp == "firegun" || whatTp == "gas")
				
				for (int i = 0; i < 2; i++){
			
			if (!voorugenie[i + 2].GetComponent<ZomKillSmoke>().GunActivated){
				voorugenie[i + 2].GetComponent<ZomKillSmoke>().GunActivated = true;
			
			}
			else voorugenie[i + 2].GetComponent<ZomKillSmoke>().FireGunDeActive = true;
			
		}
			
			
		}
		
		
		else if (YrovenEditor.CurrentLevel > 0 || YrovenEditor.modchanged == "ENDLESS"){
			
			if (rokzapas < 4){
			if (curRockets == 0)
				curRockets = 16;
			else rokzapas++;
		}
			
		}
		
	
	}
	
	
	
	
	
	// триггер для определения параметра башни при атаке игрока
	private void OnTriggerEnter2D (Collider2D smb){
		
		
		
		if (smb.transform.parent != null)
		if (smb.transform.parent.gameObject.CompareTag("Zombie")){
			
			
			Targs.Add(smb.transform);
			
			
			if (YrovenEditor.modchanged == "ENDLESS"){
			// In ENDLESS any unit reaching the base dies at once and triggers gas.
			smb.GetComponentInParent<ZombieBehaviour>().MyHP = 0;
				if (GameObject.Find ("Smoke") == null)
					activarevoorug("gas");
			}
				
		
		}
		
	}
	

}
