/*
 * A unit that moves along x and fights the first enemy unit or enemy tower that comes within
 * AtackMaxDistanse. Start scales its stats, by level for botType 1 or by saved upgrade values for
 * the other types, and picks a tower whose TowerType differs from botType. While the game is not
 * over, Update handles death (effects, rewards, shared counters, destroying the parent). After the
 * tutorial it also applies buffs or curses, measures x-distances, and then attacks through kick or
 * kickZamok or walks. Progress is shared through GloabalVars and BotSpawnerAI.createdUnits.
 */
using UnityEngine;

public class ZombieBehaviour : MonoBehaviour
{
	public float Speed;
	public float atacSpeed;
	public float Yron;
	public int botType;
	public int expForMe;
	public float AtackMaxDistanse;

	public float MyHP = 100;
	public float SoundSlowValue=1;
	public float BotsMaxHp=1;

	public float AtackSoundVolume=0.4f;

	public float[] progresKoeficents;

	public Transform MDFlamePos;
	public Transform bulletSpPoint;

	public AudioClip AtackSound;

	public GameObject bullet;
	public GameObject myDieFlame;
	public GameObject[] createdEXPS;
	public GameObject[] kamikadzeExpl;
	public GameObject expColected;
	public GameObject cristCollected;

	private GameObject bull;
	private GameObject KamikExpl;
	private GameObject somDieFl;
	private GameObject corpse;



	public botSposobnost BotTalants;
	private GloabalVars GlVar;

	private GameObject targetZamok;
	private GameObject target2;

	private bool VragIsNear;
	private bool ZamokIsNear;
	private bool kicking;

	private float atackTimer;
	private float soundTimer;

	private GlobalSave globSave;
	private LevelsEditor levelEd;
	private BotSpawnerAI MyCreater;
	private GameSounds GmSounds;

	private GameObject[] targs;

	private Animator myAnimator;

	private float StHp;

	public bool boss;

	private float rndAddPos;

	private int c=1;

	private GameObject prokl;

	private float stVol;
	/// <summary>
	/// pexotinec deals damage directly, dalnoboisik fires a bullet, and kamikadze sets its own HP
	/// to 0 on contact so that its death spawns an explosion.
	/// </summary>
	public enum botSposobnost 
	{ 
		pexotinec,
		dalnoboisik,
		kamikadze
	}
	// Use this for initialization
	void Start ()
	{
		globSave=GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
		GlVar=GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
		levelEd=GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
		GmSounds=GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
		MyCreater=GameObject.FindGameObjectWithTag("BotSpAI").GetComponent<BotSpawnerAI>();
		if(botType==1){
			// Each stat gains progresKoeficents[k]*level*1.5; a coefficient of 2 at level 3 adds
			// 9. Below level 5, HP and Yron are then scaled by 0.4+0.1*level, so level 3 gives
			// ×0.7.
			MyHP+=progresKoeficents[0]*levelEd.CurrentLevel*1.5f;
			Yron+=progresKoeficents[1]*levelEd.CurrentLevel*1.5f;
			Speed+=progresKoeficents[2]*levelEd.CurrentLevel*1.5f;
			atacSpeed+=progresKoeficents[3]*levelEd.CurrentLevel*1.5f;
			if(levelEd.CurrentLevel<5){
				MyHP=MyHP*(0.4f+levelEd.CurrentLevel*0.1f);
				Yron=Yron*(0.4f+levelEd.CurrentLevel*0.1f);
			}
			if(boss==false){
				if(levelEd.modchanged=="ENDLESS"){
					// In ENDLESS each spawned unit raises maxEndUnForWave by 1, and a boss raises
					// it by 5.
					GlVar.maxEndUnForWave+=1;
				}
			}else{
				if(levelEd.modchanged=="ENDLESS"){
					GlVar.maxEndUnForWave+=5;
				}
			}
		}else{
			// Reads four save ints starting at 2+expForMe*4, shifted by 146 when ModeType is true.
			// For expForMe 1, HP uses slot 6, Speed slot 7, Yron slot 8 and atacSpeed slot 9.
			MyHP+=progresKoeficents[0]*globSave.GetInt(2+expForMe*4+146*(GlVar.ModeType? 1 : 0));
			Yron+=progresKoeficents[1]*globSave.GetInt(4+expForMe*4+146*(GlVar.ModeType? 1 : 0));
			if(BotTalants==botSposobnost.kamikadze && levelEd.modchanged=="ENDLESS"){
				// Rounds damage down to tens: Yron 55 gives Floor(3.85)*10 = 30.
				Yron=Mathf.Floor(0.07f*Yron)*10;
			}
			Speed+=progresKoeficents[2]*globSave.GetInt(3+expForMe*4+146*(GlVar.ModeType? 1 : 0));
			atacSpeed+=progresKoeficents[3]*globSave.GetInt(5+expForMe*4+146*(GlVar.ModeType? 1 : 0));
		}
		// If several towers qualify, the last one found is kept.
		for(int i=0;i<GameObject.FindGameObjectsWithTag("Zamok").Length;i++){
			if(GameObject.FindGameObjectsWithTag("Zamok")[i].GetComponent<TowerHP>().TowerType!=botType){
				targetZamok=GameObject.FindGameObjectsWithTag("Zamok")[i];
					}
		}
		if(BotTalants==botSposobnost.pexotinec){
			// Varies the melee stopping distance of each unit by up to 0.5.
			rndAddPos=Random.Range(0,0.5f);
			AtackMaxDistanse+=rndAddPos;
		}

		// StHp is the HP after scaling and is the denominator for the health bar.
		StHp=MyHP;
		stVol=AtackSoundVolume;
		myAnimator=GetComponentInChildren<Animator>();
	}
	
	void Update ()
	{
		if(GlVar.GameIsOver==false){
		// Death happens at HP of 1 or less. Destroy is deferred, so the rest of Update still runs
		// this frame.
		if(MyHP<=1){
			// Removes this unit's last fired bullet if it still exists.
			Destroy(bull);

				if(BotTalants==botSposobnost.kamikadze){
					KamikExpl=Instantiate(kamikadzeExpl[Random.Range(0,kamikadzeExpl.Length)],transform.position,transform.rotation)as GameObject;
					KamikExpl.GetComponent<Expl>().ExplYron=Yron;
					KamikExpl.GetComponent<Expl>().ExplBotType=botType;
				}

				if(botType==0){
					somDieFl=Instantiate(myDieFlame,MDFlamePos.position,MDFlamePos.rotation)as GameObject;
					Destroy(somDieFl,1.9f);
					GlVar.PlMozgi-=1;
				}else{
				// Orbs drop when the roll is under 490 (98%) or when Cristals is above 2;
				// otherwise a single crystal drops.
				int somRng=Random.Range(0,500);
				if(somRng<490 || GlVar.Cristals>2){
				for(int i=0;i<createdEXPS.Length;i++){
					Vector3 somEpos=new Vector3(transform.position.x+Random.Range(-1f,1f),transform.parent.position.y+Random.Range(-0.3f,0.3f),0f);
					createdEXPS[i]=Instantiate(expColected,new Vector3(somEpos.x,somEpos.y,-2),transform.rotation)as GameObject;
					if(levelEd.modchanged=="ENDLESS"){
						// The 0.8 factor compounds per orb: with expForMe 10 and three orbs, the
						// orbs get 8, 6 and 5.
						expForMe=Mathf.RoundToInt(0.8f*expForMe);
					}
					createdEXPS[i].GetComponent<ColectiongEXP>().addRang=expForMe;
				}
				}else{
					Vector3 somEpos=new Vector3(transform.position.x+Random.Range(-1f,1f),transform.parent.position.y+Random.Range(-0.3f,0.3f),0f);
					Instantiate(cristCollected,new Vector3(somEpos.x,somEpos.y,-2),transform.rotation);
				}
				
				if(boss==false){
					// Bosses leave createdUnits unchanged, and non-bosses never push it below 0.
					if(MyCreater.createdUnits>0){
						MyCreater.createdUnits-=1;
					}
				if(levelEd.modchanged=="ENDLESS"){
					GlVar.totalLikls+=1;
					}				}else{

					if(levelEd.modchanged=="ENDLESS"){
					GlVar.totalLikls+=5;

				}
				}}

			if(BotTalants!=botSposobnost.kamikadze){
				// Clones the inactive Corpse child 10 units further along z, plays Died, and
				// removes it after 4 s.
				corpse=Instantiate(transform.FindChild("Corpse").gameObject,new Vector3(transform.position.x,transform.position.y,transform.position.z+10),transform.rotation)as GameObject;
				corpse.SetActive(true);
				corpse.GetComponent<Animator>().SetBool("Died",true);
				Destroy(corpse,4f);
			}

			Destroy(transform.parent.gameObject);
		}
		if(GlVar.TutorialIsOver){
				if(BotTalants!=botSposobnost.kamikadze){
					myAnimator.SetBool("Kick",kicking);
					transform.FindChild("Shadow").GetComponent<Animator>().SetBool("Kick",kicking);
				}
				if(botType==0){
				if(GlVar.IiarostZombie){
					// c is a one-shot latch: the buff or curse applies once while the flag is on;
					// when the flag goes off speed, attack speed and damage go back and c resets,
					// so it never stacks.
					if(c>0){
					// Reversal divides Speed, atacSpeed and Yron by (1+range) but leaves HP alone,
					// so HP keeps the boost. With range 0.2, Speed goes 2 → 2.4 → 2.
					MyHP=MyHP+MyHP*GlVar.charChangeRange;
					Speed=Speed+Speed*GlVar.charChangeRange;
					atacSpeed=atacSpeed+atacSpeed*GlVar.charChangeRange;
					Yron=Yron+Yron*GlVar.charChangeRange;
					Transform proklPos=transform.FindChild("BATZ").GetChild(0);
					prokl=Instantiate(GlVar.charChangeObgs[0],proklPos.position, proklPos.rotation)as GameObject;
					prokl.transform.parent=proklPos;
					c=0;
					}
				}else{
					if(c==0){
					Speed=Speed/(1+GlVar.charChangeRange);
					atacSpeed=atacSpeed/(1+GlVar.charChangeRange);
					Yron=Yron/(1+GlVar.charChangeRange);
					}
					Destroy(prokl);
					c=1;
				}
				}else{
				if(GlVar.ProklHuman){
						if(c>0){
						// Reversal divides by (1-range), so charChangeRange must stay below 1.
						MyHP=MyHP-MyHP*GlVar.charChangeRange;
						Speed=Speed-Speed*GlVar.charChangeRange;
						atacSpeed=atacSpeed-atacSpeed*GlVar.charChangeRange;
						Yron=Yron-Yron*GlVar.charChangeRange;
						Transform proklPos=transform.FindChild("BATZ").GetChild(0);
						prokl=Instantiate(GlVar.charChangeObgs[1],proklPos.position, proklPos.rotation)as GameObject;
						prokl.transform.parent=proklPos;
						c=0;
					}
				}else{
					if(c==0){
					Speed=Speed/(1-GlVar.charChangeRange);
					atacSpeed=atacSpeed/(1-GlVar.charChangeRange);
					Yron=Yron/(1-GlVar.charChangeRange);
					}
					Destroy(prokl);
					c=1;
				}
				}
			// The fight target is whatever unit UnitsMaks holds at this unit's botType index.
			target2=GlVar.UnitsMaks[botType];
			// The bar end sits at (MyHP/StHp)*BotsMaxHp; half HP with BotsMaxHp 1 gives 0.5.
			GetComponentInChildren<LineRenderer>().SetPosition(1,new Vector3((MyHP/StHp)*BotsMaxHp,0,0));
			if(target2!=null){
			// Range is measured only on x, between the BATZ children.
			float dsClose=Mathf.Abs(transform.FindChild("BATZ").position.x-target2.transform.FindChild("BATZ").position.x);
			if(dsClose<AtackMaxDistanse){
				VragIsNear=true;
			}else{
				VragIsNear=false;
			}
			}
			// The tower is checked only when no unit is in range; otherwise ZamokIsNear keeps its
			// previous value.
			if(VragIsNear==false && targetZamok!=null){
				float dsClose=Mathf.Abs(transform.FindChild("BATZ").position.x-targetZamok.transform.FindChild("BATZZamok").position.x);
				if(dsClose<AtackMaxDistanse){
					ZamokIsNear=true;
				}else{
					ZamokIsNear=false;
				}				
			}
			if(VragIsNear){
				myAnimator.speed=atacSpeed;
				transform.FindChild("Shadow").GetComponent<Animator>().speed=atacSpeed;
				kicking=true;
				kick();
			}else{
				if(ZamokIsNear==false){
				kicking=false;
				// The walking animation speed is 3/SpeedOfGame, and attack animations run at
				// atacSpeed.
				myAnimator.speed=3f/GlVar.SpeedOfGame;
				transform.FindChild("Shadow").GetComponent<Animator>().speed=3f/GlVar.SpeedOfGame;
			}
			}
			if(ZamokIsNear && VragIsNear==false){
				myAnimator.speed=atacSpeed;
				transform.FindChild("Shadow").GetComponent<Animator>().speed=atacSpeed;
				kicking=true;
				kickZamok();
			}

			// Attack sounds get quieter as PlMozgi grows: a third above 25, half above 15.
			if(GlVar.PlMozgi>25){
				AtackSoundVolume=stVol/3f;
			}else if(GlVar.PlMozgi>15){
				AtackSoundVolume=stVol/2f;
			}else{
				AtackSoundVolume=stVol;
			}

			if(VragIsNear==false && ZamokIsNear==false){
				// Walks only when nothing is in range; the sign of Speed sets the direction.
				transform.Translate(new Vector2(Speed,0)*Time.deltaTime);
			}
			if(botType==0){
				// When the other side has no units (createdUnits for type 0, PlMozgi otherwise),
				// VragIsNear is cleared for the next frame.
				if(MyCreater.createdUnits<=0){
					VragIsNear=false;
				}
			}else{
				if(GlVar.PlMozgi<=0){
					VragIsNear=false;
				}
			}

		}
		}
	}
	
	/// <summary>
	/// The timers accumulate per frame: damage lands every 1/atacSpeed s and the sound plays every
	/// SoundSlowValue/atacSpeed s, so atacSpeed 2 hits every 0.5 s.
	/// </summary>
	void kick(){
		if(BotTalants==botSposobnost.pexotinec){
		atackTimer+=Time.deltaTime;
		soundTimer+=Time.deltaTime;
		if(soundTimer>SoundSlowValue/atacSpeed && target2!=null){
				GmSounds.PlaySound(AtackSound,AtackSoundVolume);
				soundTimer=0;
				}
		if(atackTimer>(1/atacSpeed)){
			if(target2!=null){
				target2.GetComponent<ZombieBehaviour>().MyHP-=Yron;
				}
				atackTimer=0;
			}
		}

		if(BotTalants==botSposobnost.kamikadze){
			// Zeroing HP makes the death branch spawn the explosion on the next Update.
			MyHP=0;
		}

		if(BotTalants==botSposobnost.dalnoboisik){
			atackTimer+=Time.deltaTime;
			soundTimer+=Time.deltaTime;
			if(soundTimer>SoundSlowValue/atacSpeed && target2!=null){
			GmSounds.PlaySound(AtackSound,AtackSoundVolume);
			soundTimer=0;
			}
			if(atackTimer>(1/atacSpeed)){
				if(target2!=null){
					// The bullet carries the damage, the side and the target transform.
					bull=Instantiate(bullet,bulletSpPoint.position,bulletSpPoint.rotation)as GameObject;
					bull.GetComponent<Bullet>().BulYron=Yron;
				bull.GetComponent<Bullet>().BuletBotType=botType;
				bull.GetComponent<Bullet>().myTargToSleghka=target2.transform;
				}
				atackTimer=0;
			}
		}
	}

	void kickZamok(){
		// If an enemy unit is in range, this hands off to kick; otherwise it mirrors kick against
		// the tower's THP and aims at BATZZamok.
		if(VragIsNear==false){
		if(BotTalants==botSposobnost.pexotinec){
		atackTimer+=Time.deltaTime;
		soundTimer+=Time.deltaTime;	
		if(soundTimer>SoundSlowValue/atacSpeed && targetZamok!=null){
				GmSounds.PlaySound(AtackSound,AtackSoundVolume);
				soundTimer=0;
				}
		if(atackTimer>(1/atacSpeed)){
			if(targetZamok!=null){
			targetZamok.GetComponent<TowerHP>().THP-=Yron;
				}
				atackTimer=0;
				}
		}

		if(BotTalants==botSposobnost.kamikadze){
			MyHP=0;
		}

		if(BotTalants==botSposobnost.dalnoboisik){
			atackTimer+=Time.deltaTime;
			soundTimer+=Time.deltaTime;
			if(soundTimer>SoundSlowValue/atacSpeed && targetZamok!=null){
				GmSounds.PlaySound(AtackSound,AtackSoundVolume);
				soundTimer=0;
			}
			if(atackTimer>(1/atacSpeed)){
				if(targetZamok!=null){
					bull=Instantiate(bullet,bulletSpPoint.position,bulletSpPoint.rotation)as GameObject;
					bull.GetComponent<Bullet>().BulYron=Yron;
					bull.GetComponent<Bullet>().BuletBotType=botType;
					bull.GetComponent<Bullet>().myTargToSleghka=targetZamok.transform.FindChild("BATZZamok");
				}
				atackTimer=0;
			}
		}
		}else{
			kick();
		}
	}

}
