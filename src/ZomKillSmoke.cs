/*
 * Serves two roles picked by fireSpawner. With it false, the object is a flame piece that drifts
 * left at its parent particle system's startSpeed for startLifetime seconds. It sets HP to zero on
 * touching zombies of botType 0 whose expForMe is not 4. With it true, the object is a gun that,
 * while GunActivated, aims at tgr through RotGun and countRotRan and fires homing bullets when
 * within 2 degrees. It picks a target with kalibrovka when it has none or is off aim, and after 30
 * seconds of unscaled time it lowers itself and switches off.
 */
using UnityEngine;
public class ZomKillSmoke : MonoBehaviour {
    public Transform firSpP;
    public float damg;
    public GameObject insfire;
    private float timer;
    public bool fireSpawner;
    //нужные вещи для зенитки
    public bool GunActivated;
    public bool FireGunDeActive;
    public float fireGunSpeed, GunAtackDist, SSV;
    public AudioClip[] snds;
    private LevelsEditor YE;
    public float maxRotVal;
    public GameObject tgr;
    private GameObject[] targs;
    private GameSounds GmSounds;
    private GameObject bull;
    private float soundTimer;
    private float deatTimer;
    private float stDmg;
    private int musc = 1;
    // Use this for initialization
    void Start () {
        GmSounds = GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
        YE = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
        if (fireSpawner == true) {
            stDmg = damg;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (fireSpawner == false) {
            if (timer < GetComponentInParent<ParticleSystem>().startLifetime) {
                timer += Time.deltaTime;
                transform.Translate(new Vector3 (GetComponentInParent<ParticleSystem>().startSpeed * Time.deltaTime *-1,0,0));
            }
        }
            else {
                 //зенитка стреляет
                 if (GunActivated) {
                    // Damage grows by 5 per level on top of the value saved in Start, so stDmg 20
                    // at level 3 gives 35.
                    damg = stDmg + YE.CurrentLevel * 5;
                    transform.FindChild("EnLight").GetComponent<SpriteRenderer>().color = Color.green;
                    if (Time.timeScale != 0) {
                        deatTimer += Time.deltaTime / Time.timeScale;
                    }
                    if (deatTimer > 30f) {
                        FireGunDeActive = true;
                    }
                    if (FireGunDeActive == true) {
                        // musc lets the shutdown sound play once per shutdown. It is reset to 1
                        // when the gun is back down.
                        if (musc > 0) {
                            GmSounds.PlaySound(snds[1], 2f);
                            musc = 0;
                        }
                        // localEulerAngles.z is reported from 0 to 360, so a barrel lowered past 0
                        // reads near 360. That leaves the 0 to 200 band and ends the shutdown.
                        if (transform.localEulerAngles.z > 0 && transform.localEulerAngles.z < 200) {
                            transform.Rotate(new Vector3(0, 0, (-20 * Time.deltaTime)));
                        }
                        else {
                           GunActivated = false;
                            musc = 1;
                            deatTimer = 0f;
                            FireGunDeActive = false;
                        }
                    }
                    else {
                    if (tgr != null) {
                        RotGun(tgr.transform);
                        if (Mathf.Abs(countRotRan(tgr.transform) - transform.localEulerAngles.z) < 2f) {
                            timer += Time.deltaTime;
                            soundTimer += Time.deltaTime;
                            // The sound interval is SSV/fireGunSpeed and the shot interval is
                            // 1/fireGunSpeed, so fireGunSpeed 4 fires every 0.25 s.
                            if (soundTimer > SSV / fireGunSpeed) {
                                GmSounds.PlaySound(snds[0], 1f);
                                soundTimer = 0f;
                            }
                            if (timer > 1f / fireGunSpeed) {
                                bull = Instantiate(insfire, firSpP.position, firSpP.rotation) as GameObject;
                                bull.GetComponent<Bullet>().BulYron = damg;
                                bull.GetComponent<Bullet>().force = -bull.GetComponent<Bullet>().force;
                                bull.GetComponent<Bullet>().BuletBotType = 1;
                                bull.GetComponent<Bullet>().myTargToSleghka = tgr.transform;
                                timer = 0f;
                            }
                        }
                        else {
                            // While off aim, a target is picked again each frame, which can
                            // replace tgr while the gun is still turning.
                            kalibrovka();
                        }
                    }
                    else {
                        kalibrovka();
                    }
                   }
                }
            // зенитка в ячейке слейпа
            else {
                transform.FindChild("EnLight").GetComponent<SpriteRenderer>().color = Color.red;
            }
        }
	}
     //если это огнемет то он просто будет убивать зомбей
     void OnTriggerStay2D(Collider2D smth) {
        if (fireSpawner == false) {
            if (smth.CompareTag("BATZ")) {
                if (smth.GetComponentInParent<ZombieBehaviour>().botType == 0 && smth.GetComponentInParent<ZombieBehaviour>().expForMe!=4) {
                    smth.GetComponentInParent<ZombieBehaviour>().MyHP = 0f;
                }
                    
            }
        }
    }
    //ищет зомбей которые находятся за определённым ориентиром
    private void kalibrovka() {
        // The last zombie in the returned array with x beyond GunAtackDist becomes the target. If
        // none qualify, tgr is left as it was.
        targs = GameObject.FindGameObjectsWithTag("Zombie");
        for (int i = 0; i< targs.Length; i++) {
            if (targs[i].transform.position.x > GunAtackDist) {
                
                tgr = targs[i];
            }
        }
    }
    //будет поварачиваться в зависимости от расположения зомби
    private void RotGun(Transform tg) {
        float targetAngle = countRotRan(tg);
        // Turns up at 40 degrees per second while below both the target angle and maxRotVal, or
        // when wrapped past 200. Turns down while above the target but still under 200, so at 30
        // degrees with a 45 degree target it turns up.
        if  (transform.localEulerAngles.z < targetAngle && transform.localEulerAngles.z < maxRotVal || transform.localEulerAngles.z > 200) {
            transform.Rotate(new Vector3(0, 0, (40 * Time.deltaTime)));
        }
        if (transform.localEulerAngles.z > targetAngle) {
            if (transform.localEulerAngles.z < 200) {
                transform.Rotate(new Vector3(0, 0, (-40 * Time.deltaTime)));
            }
        }
    }
    private float countRotRan (Transform tg) {
        // Uses absolute offsets, so the angle lies between 0 and 90 degrees whichever side the
        // target is on. Offsets of 4 and 4 give 45, and a target straight above gives 90.
        float cat1 = Mathf.Abs(transform.position.x - tg.position.x);
        float cat2 = Mathf.Abs(transform.position.y - tg.position.y);
        return Mathf.Atan(cat2 / cat1)*Mathf.Rad2Deg;
    }
}
