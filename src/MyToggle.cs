/*
 * Drives an on-screen switch for one game option. Start copies the option's current state into
 * toggleIsEnabled from the tagged music AudioSource or OptionsControlller. A click flips it, and
 * Update writes it back every frame and shows child 0 while it is on. With obbToEnable set, the
 * switch instead swaps between two control-scheme panels and keeps the swipe and button flags
 * opposite to each other.
 */
using UnityEngine;

public class MyToggle : MonoBehaviour {
    public enum WhToEn{
        MusicInGame,
        SoundsInGame,
        SwipeControl,
        ButtonControl,
        WeathSim
    }
    public WhToEn WhatToEnable;
    public GameObject obbToEnable;
    private OptionsControlller opCtl;
    private AudioSource TargEn;
    private GameSounds GmSounds;
    public bool toggleIsEnabled=true;
    /// <summary>
    /// Stays above zero only until the first Update with obbToEnable set, which restores the
    /// parent's visibility from the saved flag once and then zeroes it.
    /// </summary>
    int c=2;
	// Use this for initialization
	void Start () {
        opCtl=GameObject.FindGameObjectWithTag("OptinosController").GetComponent<OptionsControlller>();
        TargEn=GameObject.FindGameObjectWithTag("MusicInGame").GetComponent<AudioSource>();
        GmSounds=GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
        if (WhatToEnable==WhToEn.MusicInGame) {toggleIsEnabled=!TargEn.mute;}
        if (WhatToEnable==WhToEn.SoundsInGame) {toggleIsEnabled=opCtl.SoundsEnable;}        
        if (WhatToEnable==WhToEn.WeathSim) {toggleIsEnabled=opCtl.WeatherSimulateEn;}        
	}    
    void Update () {
        if (obbToEnable==null){
            transform.GetChild(0).gameObject.SetActive(toggleIsEnabled);
            if (WhatToEnable==WhToEn.MusicInGame) {TargEn.mute=!toggleIsEnabled;} 
            if (WhatToEnable==WhToEn.SoundsInGame) {opCtl.SoundsEnable=toggleIsEnabled;} 
            if (WhatToEnable==WhToEn.WeathSim) {opCtl.WeatherSimulateEn=toggleIsEnabled;} 
       }else{
        if (c>0){
            if (WhatToEnable==WhToEn.SwipeControl) {transform.parent.gameObject.SetActive(opCtl.SwipeCtrlChanged);}
            if (WhatToEnable==WhToEn.ButtonControl) {transform.parent.gameObject.SetActive(opCtl.ButtonsCtrlChanged);}
            c=0;    
        }else{
            // After that first pass, this scheme counts as chosen while its partner panel
            // obbToEnable is hidden.
            toggleIsEnabled=!obbToEnable.activeInHierarchy;
            if (WhatToEnable==WhToEn.ButtonControl) {opCtl.ButtonsCtrlChanged=toggleIsEnabled;opCtl.SwipeCtrlChanged=!toggleIsEnabled;}
            if (WhatToEnable==WhToEn.SwipeControl) {opCtl.SwipeCtrlChanged=toggleIsEnabled;opCtl.ButtonsCtrlChanged=!toggleIsEnabled;}
       }
       }
    }
    void OnMouseDown () {
        GmSounds.StButPlay(0,1f);
        // With a partner panel, a click shows obbToEnable and hides this parent, which Update then
        // reads back as a change of scheme.
        if (obbToEnable!=null){obbToEnable.SetActive(true);transform.parent.gameObject.SetActive(false);}
        else{
        toggleIsEnabled=!toggleIsEnabled;}
    }
}
