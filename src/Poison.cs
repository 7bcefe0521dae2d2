/*
 * Drains MyHP of the ZombieBehaviour above it by PoisonDamage each time more than 1/PoisSpeed
 * seconds pass, so PoisSpeed 2 gives every 0.5 s. It destroys itself after poisoinDuration times
 * SpeedOfGame seconds.
 */
using UnityEngine;

public class Poison : MonoBehaviour {
    public float PoisonDamage, poisoinDuration, PoisSpeed;
    private float atackTimer;
    private GloabalVars GlobVar;
    // Use this for initialization
    void Start() {
        GlobVar = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
        Destroy(gameObject, poisoinDuration * GlobVar.SpeedOfGame);
    }

    // Update is called once per frame
    void Update() {
        atackTimer += Time.deltaTime;
        if (atackTimer > 1f / PoisSpeed) {
            GetComponentInParent<ZombieBehaviour>().MyHP -= PoisonDamage;
            atackTimer = 0f;
        }
    }
}
