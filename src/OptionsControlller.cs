/*
 * Holds option flags and values shared between scenes, because Start keeps its object alive
 * through scene loads with DontDestroyOnLoad.
 */
using UnityEngine;

public class OptionsControlller : MonoBehaviour{
	public bool SoundsEnable;
    public bool SwipeCtrlChanged;
    public bool ButtonsCtrlChanged;
    public bool WeatherSimulateEn;
     public float camMoveSpeed1;
     public float camMoveSpeed2;	
    public int reclcost;
    public int donatprice;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this);
	}	
}
