/*
 * Makes a map marker open its region view and shows level progress on it. The first two Update
 * calls find the tagged level editor, sounds and achievements objects. They unlock the marker and
 * mark it conquered when maxLevel passes its thresholds. A click on an unlocked marker hides
 * MainMap and shows myRegion, while the podskaski hints matter only before any level is reached.
 */
using UnityEngine;

public class ReigionsChange : MonoBehaviour {

	public GameObject MainMap;
	public GameObject myRegion;
    public Sprite[] ConguredSprites;
    public Color ConguredColor;
	public int myOpenLevel;
	public int myLastLevel;
    public string achiveCodeId;
    public GameObject[] podskaski;
	private LevelsEditor LevEd;
	private GameSounds GmSounds;
	private bool isOpened;
    private Achieves achs;
	int c=2;
	void Update () {
		// Only a marker with both levels left at 0 answers Escape, by switching from the map to
		// its region.
		if (myOpenLevel==0){
			if (myLastLevel==0){
				if (Input.GetKeyDown(KeyCode.Escape)){
					MainMap.SetActive(false);
					myRegion.SetActive(true);
                    if (LevEd.maxLevel==0 && podskaski.Length>0){
                        podskaski[0].SetActive(true);
                        podskaski[1].SetActive(false);
                    }
				}
			}
		}
	if (c>0){
		LevEd=GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
		GmSounds=GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
        achs=GameObject.FindGameObjectWithTag("Achivements").GetComponent<Achieves>();
		if (myOpenLevel>0){
			// The comparison is strictly greater: with myOpenLevel 3 the marker unlocks once
			// maxLevel is 4, and unlocking turns its child sprite fully transparent.
			if (LevEd.maxLevel>myOpenLevel) {isOpened=true;}
			if (isOpened){
				GetComponentInChildren<SpriteRenderer>().color=new Color(0,0,0,0);
			}
		}else{
			isOpened=true;
		}
		if (myLastLevel>0) {
			if (LevEd.maxLevel>myLastLevel){
			    GetComponentInChildren<SpriteRenderer>().sprite=ConguredSprites[Random.Range(0,ConguredSprites.Length)];
			    GetComponentInChildren<SpriteRenderer>().color=ConguredColor;
			    // The randomly chosen conquered sprite is copied to the region's Conquered child,
			    // so the marker and the region view match.
			    myRegion.transform.FindChild("Conquered").GetComponent<SpriteRenderer>().sprite=GetComponentInChildren<SpriteRenderer>().sprite;
			    myRegion.transform.FindChild("Conquered").GetComponent<SpriteRenderer>().color=ConguredColor;
                achs.SetAchivInMyGame(achiveCodeId);
			}
		}	
        // Once any level is reached the hints are destroyed; before that, hint 1 shows until a
        // click swaps to hint 0.
        if (LevEd.maxLevel>0){
            for (int a=0;a<podskaski.Length;a++){Destroy(podskaski[a]);}
        }
        else if (podskaski.Length>0){
                podskaski[0].SetActive(false);
                podskaski[1].SetActive(true);
        }
		c--;
	}	
}
	void OnMouseDown () {
        if (podskaski.Length>0){
            if (LevEd.maxLevel==0){podskaski[0].SetActive(true);podskaski[1].SetActive(false);}
        }
		if (isOpened){
		GmSounds.StButPlay(0,1f);
		MainMap.SetActive(false);
		myRegion.SetActive(true);}
	}
}
