/*
 * Applies area damage from a short-lived blast. Start can grow the blast from saved upgrade levels
 * when isSupPower is set, adding either to its damage or to the poison it leaves. It then plays
 * the sound, schedules destruction after one second and fixes the reach from the collider.
 * OnTriggerEnter2D hits each entering zombie or tower whose type differs from ExplBotType, with
 * damage scaled by how close it is on the x axis.
 */
using UnityEngine;

public class Expl : MonoBehaviour {
    public int ExplBotType;
    public float ExplYron;
    public GameObject poisObgect;
    public int SaveNumber, SaveNumber2;
    public float[] upgrKoefs;
    public bool isSupPower;
	public bool CanPoison;
    public AudioClip ExplSound;
    public float ExplVolume = 1f;
    private GlobalSave GlSv;
    private GameSounds GmSounds;
    private GloabalVars glbl;
    private float procent, atackRadius;
    private float poisDamageAdd, poisDurationAdd, poisSpeedAdd;

    // Use this for initialization
    void Start() {
        GmSounds = GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
        if (isSupPower) {
            glbl = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
            GlSv = GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
            GlSv.ReadData();
            // Save slots start at SaveNumber when ModeType is false and at SaveNumber2 when it is
            // true. Size uses offset 1, damage or poison damage offset 2, poison speed offset 3
            // and poison duration offset 0, so with SaveNumber 10 in the first mode size reads
            // slot 11.
            transform.localScale += new Vector3(
                upgrKoefs[0] * GlSv.GetInt(SaveNumber * (glbl.ModeType ? 0 : 1) + 1 + SaveNumber2 * (glbl.ModeType ? 1 : 0)),
                upgrKoefs[0] * GlSv.GetInt(SaveNumber * (glbl.ModeType ? 0 : 1) + 1 + SaveNumber2 * (glbl.ModeType ? 1 : 0)),
                transform.localScale.z);
            if (!CanPoison) {
                ExplYron += upgrKoefs[1] * GlSv.GetInt(SaveNumber * (glbl.ModeType ? 0 : 1) + 2 + SaveNumber2 * (glbl.ModeType ? 1 : 0));
            } else {
                // Poison upgrades are kept here and added to each poison this blast makes, so the
                // poisObgect prefab keeps its own values.
                poisDamageAdd = upgrKoefs[1] * GlSv.GetInt(SaveNumber * (glbl.ModeType ? 0 : 1) + 2 + SaveNumber2 * (glbl.ModeType ? 1 : 0));
                poisDurationAdd = upgrKoefs[3] * GlSv.GetInt(SaveNumber * (glbl.ModeType ? 0 : 1) + SaveNumber2 * (glbl.ModeType ? 1 : 0));
                poisSpeedAdd = upgrKoefs[2] * GlSv.GetInt(SaveNumber * (glbl.ModeType ? 0 : 1) + 3 + SaveNumber2 * (glbl.ModeType ? 1 : 0));
            }
        }
        GmSounds.PlaySound(ExplSound, ExplVolume);
        Destroy(gameObject, 1f);
        // Read after the upgrade scaling above, so the reach grows with the blast.
        atackRadius = Mathf.Abs(GetComponent<CircleCollider2D>().radius * transform.localScale.x);
    }
    void OnTriggerEnter2D(Collider2D smb) {
        // Falloff uses only the x distance: at radius 2 and a gap of 0.5, procent = 0.75. A zero
        // radius divides by zero.
        procent = (atackRadius - Mathf.Abs(transform.position.x - smb.transform.position.x)) / atackRadius;
        if (procent < 0f) {
            procent = 0f;
        }
        // Zombies of the blast's own botType are skipped. A zombie that already carries a Poison
        // still takes damage but gets no second poison.
        if (smb.gameObject.CompareTag("BATZ") && ExplBotType != smb.GetComponentInParent<ZombieBehaviour>().botType) {
            if (CanPoison && smb.GetComponentInChildren<Poison>() == null) {
                GameObject hj = Instantiate(poisObgect, transform.position, transform.rotation) as GameObject;
                hj.transform.parent = smb.transform.GetChild(0);
                hj.transform.localPosition = new Vector3(0f, 0f, -3f);
                hj.GetComponent<Poison>().PoisonDamage += poisDamageAdd;
                hj.GetComponent<Poison>().poisoinDuration += poisDurationAdd;
                hj.GetComponent<Poison>().PoisSpeed += poisSpeedAdd;
            }
            smb.GetComponentInParent<ZombieBehaviour>().MyHP -= Mathf.RoundToInt(ExplYron * procent);
        }
        // Only blasts without isSupPower hurt towers. With ExplYron 50 and procent 0.75 the tower
        // loses RoundToInt(37.5) = 38.
        if (smb.gameObject.CompareTag("BATZZamok") && !isSupPower && ExplBotType != smb.GetComponentInParent<TowerHP>().TowerType) {
            smb.GetComponentInParent<TowerHP>().THP -= Mathf.RoundToInt(ExplYron * procent);
        }
    }
}
