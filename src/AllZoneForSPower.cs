/*
 * Lets the player place a super power by tapping or clicking this zone, for touch and mouse alike.
 * When a press lands on a collider whose name matches this object's, it hides the parent zone,
 * spawns the PoWeR prefab at the pressed world point and advances the tutorial hint counter. It
 * also marks the power as used and sets startCountKD on MyCreaterPower. The tutorial and
 * global-state components are looked up in Start, so Update relies on both tagged objects
 * existing.
 */
using UnityEngine;

public class AllZoneForSPower : MonoBehaviour {
	public GameObject PoWeR;
	public SuperPowerEnabler MyCreaterPower;
	public Camera cam;
	public BotSpawnerAI btspawner;
	private Vector3 spPos;
	private TutorialController TutCtrl;
    private GloabalVars GlobVar;
    void Start () {
        TutCtrl = GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>();
        GlobVar = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
	}
	void Update () {
		// Touches take priority; the mouse branch below runs only on frames with no touches at
		// all.
		if (Input.touchCount > 0) {
           for (int i = 0; i < Input.touchCount; i++){
			// A zero direction turns the raycast into a point test, returning whatever 2D collider
			// lies under the touch.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[i].position), Vector2.zero);
                if (Input.touches[i].phase == TouchPhase.Began){
				// Matching is by name, not by reference, so any collider sharing this object's
				// name also triggers placement.
				if (hit.collider != null && hit.transform.name==transform.name){
					transform.parent.gameObject.SetActive(false);
					spPos = cam.ScreenToWorldPoint(Input.touches[i].position);
				    // x and y come from the touch point, projected through cam rather than
				    // Camera.main, while z is kept from this zone.
				    Instantiate(PoWeR,new Vector3(spPos.x,spPos.y,transform.position.z),transform.rotation);
				    if (!GlobVar.TutorialIsOver){
				    	TutCtrl.PodskazkaNumber += 1;
				    	// The bot spawner is destroyed once the hint counter passes 5; for
				    	// example, the press that moves it from 5 to 6 removes it.
				    	if (TutCtrl.PodskazkaNumber > 5){
				    		Destroy(btspawner.gameObject);
				    	}
				    }
				    if (!GlobVar.superPowerUsed)
				        GlobVar.superPowerUsed = true;
				    MyCreaterPower.startCountKD = true;
				}
			}
		}
        } else {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        	if (Input.GetMouseButtonDown(0) && hit.collider != null && hit.transform.name==transform.name){
				transform.parent.gameObject.SetActive(false);
				spPos = cam.ScreenToWorldPoint(Input.mousePosition);
				Instantiate(PoWeR,new Vector3(spPos.x,spPos.y,transform.position.z),transform.rotation);
				if (!GlobVar.TutorialIsOver){
			    	TutCtrl.PodskazkaNumber += 1;
			    	if (TutCtrl.PodskazkaNumber > 5){
			    		Destroy(btspawner.gameObject);
			    	}
			    }
			    if (!GlobVar.superPowerUsed)
			        GlobVar.superPowerUsed = true;
				MyCreaterPower.startCountKD = true;
			}
        }
	}
}
