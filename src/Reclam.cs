/*
 * Handles taps on ad buttons and the video callbacks, granting a reward by button type when a
 * video closes. An autoReclLoad instance survives scene loads, registers for the callbacks and
 * keeps initializing until a video is loaded; other instances, except ReclamAdnancer, register
 * themselves at Start. A tap shows a loaded video or an error and restarts loading;
 * onRewardedVideoClosed then doubles the end-of-level award, writes coins to GlobalSave or sets a
 * GlobalVars bonus, depending on myReclamType.
 */
using UnityEngine;
using System.Collections;
using AppodealAds.Unity.Api;

/// <summary>
/// One script for several ad buttons; myReclamType decides how a click and the rewarded-video
/// callbacks act. Every Appodeal call is for its rewarded video (Appodeal.REWARDED_VIDEO).
/// </summary>
public class Reclam : MonoBehaviour, AppodealAds.Unity.Common.IRewardedVideoAdListener
    {
	public enum reclTp {reclShowBut,ReclamAdnancer,reclShowWithPlus,moneyAdder,bonusgeter,randomShower};
	public reclTp myReclamType;
	public GameObject ErMes;
	public GameObject ErMes2;
	public GameObject FSCounter;
	/// <summary>
	/// For moneyAdder, the coins added on close; for reclShowWithPlus, the value saved to slot 1;
	/// for bonusgeter, 100, 101 or 102 picks the bonus, stored minus 100 on FSCounter's Reclam.
	/// </summary>
	public int addMonVall;
	public Transform erSPP;
	public bool autoReclLoad;
	private OptionsControlller optCtl;
	private GlobalSave gs;
	private AudioSource mmus;
	private string appKey = "YOUR_APPODEAL_APP_KEY";
	private Vector3 InicPos;
    /// <summary>
    /// Last ErMes2 message, faded by Update and destroyed after 3 seconds.
    /// </summary>
    private GameObject er; 

	void Start()
	{
		// Runs only without the purchs.gd file and with slot 0 above 0; Random.Range(0,200) gives
		// 0–199, so 171–199, 29 values in 200, show a loaded video.
		if (myReclamType == reclTp.randomShower&&!System.IO.File.Exists (Application.persistentDataPath + "/purchs.gd")) 
        {
            gs=GameObject.FindGameObjectWithTag ("GlobalSave").GetComponent<GlobalSave> ();
            gs.ReadData ();
            if (gs.GetInt (0) > 0)
                {
                int gettRand=Random.Range (0, 200);
                if (gettRand > 170 && Appodeal.isLoaded (Appodeal.REWARDED_VIDEO))
                    {
                    Appodeal.show (Appodeal.REWARDED_VIDEO);
                    }
                }
            }
		if (autoReclLoad) 
        {
            DontDestroyOnLoad (this);
			Appodeal.setRewardedVideoCallbacks(this);
			StartCoroutine(AutoLoadRec());
		}
		else
        {
            // In this branch ReclamAdnancer does not register.
            if(myReclamType!=reclTp.ReclamAdnancer)
                {
                Appodeal.setRewardedVideoCallbacks (this);
                }
            if (myReclamType == reclTp.moneyAdder || myReclamType==reclTp.reclShowBut) 
                {
				gs=GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
            optCtl=GameObject.FindGameObjectWithTag("OptinosController").GetComponent<OptionsControlller>();
		            }
        // gs and optCtl are looked up only for moneyAdder and reclShowBut; mmus for every instance
        // without autoReclLoad.
        mmus = GameObject.FindGameObjectWithTag ("MusicInGame").GetComponent<AudioSource> ();
        }
    }
    void Update()
		{
		// Outside ModeType, the ReclamAdnancer button removes itself once the FinalScoreCounter's
		// crystals object is active.
		if (myReclamType == reclTp.ReclamAdnancer && !GameObject.FindGameObjectWithTag ("GlobalVars").GetComponent<GloabalVars> ().ModeType) 
			{
				if(FSCounter!=null)
					{
				if(FSCounter.GetComponent<FinalScoreCounter> ().cristalsObg.activeInHierarchy)
					{
						Destroy(gameObject);
					}
					}
			}
		if (myReclamType == reclTp.bonusgeter)
			{
				if(er!=null)
					{
						if(er.GetComponent<TextMesh>().color.a>0)
							{
								// Alpha drops 0.01 per frame, so from full it reaches 0 after
								// about 100 frames.
								er.GetComponent<TextMesh>().color-=new Color(0,0,0,0.01f);
							}
					}
			}
		}
	void OnMouseDown()
		{

        //RECLAMS\\
        if (myReclamType != reclTp.ReclamAdnancer)
            {
            if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
                {
                if (myReclamType == reclTp.bonusgeter)
                    {
                    // The bonus index is stored before the video, so onRewardedVideoClosed knows
                    // which bonus to grant; 100 and 101 show ErMes2 instead when magnitActivated
                    // or doublecoinsact is already set, and 102 always shows the video.
                    FSCounter.GetComponent<Reclam>().addMonVall = addMonVall - 100;
					if(addMonVall==100)
						{
							if(!GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>().magnitActivated)
								{
									Appodeal.show (Appodeal.REWARDED_VIDEO);
								}
							else
								{
									InicPos=new Vector3(erSPP.position.x,erSPP.position.y,0);
									er=Instantiate(ErMes2,new Vector3(InicPos.x, InicPos.y,0), transform.rotation) as GameObject;
									Destroy(er,3);
								}
						}
					if(addMonVall==101)
						{
							if(!GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>().doublecoinsact)
								{
									Appodeal.show (Appodeal.REWARDED_VIDEO);
								}
							else
								{
									InicPos=new Vector3(erSPP.position.x,erSPP.position.y,0);
									er=Instantiate(ErMes2,new Vector3(InicPos.x, InicPos.y,0), transform.rotation) as GameObject;
									Destroy(er,3);
								}
						}
					if(addMonVall==102)
						{
							Appodeal.show (Appodeal.REWARDED_VIDEO);
						}
                }
                else
                    {
                    Appodeal.show (Appodeal.REWARDED_VIDEO);
                    }
                }
            else
                {
                // With no loaded video the error goes near erSPP for bonusgeter, otherwise 35
                // pixels below the top centre of the screen.
                if (myReclamType == reclTp.bonusgeter)
                    {
                    InicPos = new Vector3 (erSPP.position.x, erSPP.position.y, 0);


                    }
                else
                    {
                    InicPos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width / 2,Screen.height-35, 0));
                    }
                Instantiate (ErMes, new Vector3 (InicPos.x,InicPos.y, 0), transform.rotation);
                if (myReclamType == reclTp.reclShowBut)
                    {
                    FSCounter.SetActive (true);
                    transform.parent.gameObject.SetActive (false);
                    }
                // The new load loop runs on the ReclInit object, so it keeps going after this
                // button's parent is turned off.
                GameObject.FindGameObjectWithTag ("ReclInit").GetComponent<Reclam> ().StartCoroutine (AutoLoadRec ());
                }
            }

        //AD\\
        else
            {
            ReclAdvance ();
            }
        }
    /// <summary>
    /// Shows ErMes, hides FSCounter and destroys its ReclAdvancers child.
    /// </summary>
    public void ReclAdvance()
        {
        ErMes.SetActive (true);
        FSCounter.gameObject.SetActive (false);
        Destroy (FSCounter.transform.FindChild ("ReclAdvancers").gameObject);
        }
		public void onRewardedVideoLoaded()
			{
			
            if(myReclamType!=reclTp.ReclamAdnancer)
            	{
				print ("Video loaded");
            	}
			}

        
        public void onRewardedVideoFailedToLoad()
			{
            if (myReclamType != reclTp.ReclamAdnancer)
                {
				InicPos = Camera.main.ScreenToWorldPoint (new Vector3(Screen.width/2, Screen.height-35, 0));
				Instantiate (ErMes, new Vector3(InicPos.x,InicPos.y,0),transform.rotation);
                }
			}
        
		public void onRewardedVideoShown()
			{
            if (myReclamType != reclTp.ReclamAdnancer)
                {
				print ("Video opened");
            	}
			}
        
		public void onRewardedVideoClosed()
			{
			if (myReclamType == reclTp.reclShowBut) 
				{
					FSCounter.gameObject.SetActive (true);
				if (!GameObject.FindGameObjectWithTag ("GlobalVars").GetComponent<GloabalVars> ().ModeType) 
					{
						// Doubles maxVals[4] and adds half the new value, the old amount, to
						// expRange: 150 becomes 300 and expRange gains 150 more.
						FSCounter.GetComponent<FinalScoreCounter> ().maxVals [4] *= 2;
						FSCounter.GetComponent<FinalScoreCounter> ().levelEddtor.expRange += FSCounter.GetComponent<FinalScoreCounter> ().maxVals [4] / 2;
					} 
				else 
					{
					// In ModeType, SetWinTime is rerun with doubleMoney 2, the game time in
					// seconds and thistp 2, which adds coines/2 and the crystals to the editor
					// again; expRange2 is then saved to slot 170.
					FSCounter.GetComponentInParent<LeaderBordController>().doubleMoney=2;
					GloabalVars glv = GameObject.FindGameObjectWithTag ("GlobalVars").GetComponent<GloabalVars> ();
					FSCounter.GetComponentInParent<LeaderBordController>().SetWinTime(Mathf.RoundToInt(glv.dopmin*60 + glv.dopsec),2);
                    gs.whatToSave[170] = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>().expRange2.ToString();
					gs.Saving();
					}
				transform.parent.gameObject.SetActive (false);
				}
			if (myReclamType == reclTp.reclShowWithPlus) 
				{
					// Slot 1 is overwritten with addMonVall, then saved and reread so GetInt(0)
					// below sees saved data.
					FSCounter.GetComponent<Ruletka>().glS.whatToSave[1]=addMonVall.ToString();
					FSCounter.GetComponent<Ruletka>().glS.Saving();
					FSCounter.GetComponent<Ruletka>().glS.ReadData ();
					FSCounter.GetComponent<Ruletka> ().valuesMeshs [10].transform.parent.gameObject.SetActive (false);
					FSCounter.GetComponent<Ruletka> ().valuesMeshs [12].transform.parent.gameObject.SetActive (false);
					FSCounter.GetComponent<Ruletka> ().valuesMeshs [7].transform.parent.gameObject.SetActive (false);
					// With slot 0 above 0 the revealed button loads the scene "Map".
					if(FSCounter.GetComponent<Ruletka>().glS.GetInt(0)>0)
						{
					FSCounter.GetComponent<Ruletka> ().valuesMeshs [12].transform.parent.GetComponent<RuletkaCard>().ActiveDeactiveObgs[1].GetComponent<LoadScene>().levelName="Map";
						}
					FSCounter.GetComponent<Ruletka> ().valuesMeshs [12].transform.parent.GetComponent<RuletkaCard>().ActiveDeactiveObgs[1].SetActive(true);
					gameObject.SetActive (false);
				}
			if (myReclamType == reclTp.moneyAdder) 
				{
					// Reads first so the reward adds to the stored coins: slot 170 in ENDLESS,
					// else slot 1.
					gs.ReadData ();
					if (GameObject.FindGameObjectWithTag ("levelEditor").GetComponent<LevelsEditor> ().modchanged == "ENDLESS")
						{
							gs.whatToSave [170] = (gs.GetInt (170) + addMonVall).ToString ();
						} else 
						{
							gs.whatToSave [1] = (gs.GetInt (1) + addMonVall).ToString ();
						}
					gs.Saving ();

				} 
			if(myReclamType==reclTp.bonusgeter)
                {
					// Index 0 sets magnitActivated, 1 doublecoinsact, 2 adds 2000 to PlMoney; the
					// music then plays and FSCounter's bonuswinactiv is cleared.
					if(FSCounter.GetComponent<Reclam>().addMonVall==0)
						{
							GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars> ().magnitActivated=true;
						}
					if(FSCounter.GetComponent<Reclam>().addMonVall==1)
						{
							GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars> ().doublecoinsact=true;
						}
					if(FSCounter.GetComponent<Reclam>().addMonVall==2)
						{
							GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars> ().PlMoney+=2000;
						}
					mmus.Play();
					FSCounter.GetComponent<GloabalVars> ().bonuswinactiv = false;
				}


			}
        public void onRewardedVideoFinished(int am,string nm)
			{
            if (myReclamType != reclTp.ReclamAdnancer)
                {
				print ("LoadFailed");
            	}
			}
			/// <summary>
			/// Calls initialize each frame until a rewarded video reports loaded.
			/// </summary>
			public IEnumerator AutoLoadRec()
				{
				while(!Appodeal.isLoaded (Appodeal.REWARDED_VIDEO))
					{
						Appodeal.initialize (appKey, Appodeal.REWARDED_VIDEO);
				yield return null;
					}
					yield return Appodeal.isLoaded (Appodeal.REWARDED_VIDEO);
				}
}
