/*
 * Drives one lab button whose job is picked by ButType: BType.strelki moves the selected unit,
 * BType.upgrade buys stat upgrades with coins, BType.zamok unlocks a unit with cristals, and
 * BType.otraslChanger switches panels. Every type works on the shared ZombieUpgradeController and
 * reads its ExperimentalUnitNumber as the selected unit. For upgrade and zamok buttons, Update
 * writes the price into delta and the label each frame, and OnMouseDown charges that delta.
 * Purchases write strings into GlobalSv.whatToSave and then call Saving.
 */
using UnityEngine;

public class LabButton : MonoBehaviour {
public enum BType {strelki,upgrade,zamok,otraslChanger}
public ZombieUpgradeController ZomUpgrControl;
/// <summary>
/// Its meaning depends on ButType. For strelki it is the step added to ExperimentalUnitNumber. For
/// zamok and upgrade it is the current price, rewritten by Update. For otraslChanger it is a flag.
/// </summary>
public int delta;
public BType ButType;
public TextMesh ZombieOpenCost;
	private GlobalSave GlobalSv;
	private GameSounds GmSounds;
	public AudioClip[] labSounds;
	public GameObject Otrasl;
	public GameObject Load_M;
    private Achieves achivki;
	// Use this for initialization
	void Start () {
		GlobalSv = GameObject.FindGameObjectWithTag ("GlobalSave").GetComponent<GlobalSave> ();
		GmSounds = GameObject.FindGameObjectWithTag ("SoundsInGame").GetComponent<GameSounds> ();
        achivki = GameObject.FindGameObjectWithTag("Achivements").GetComponent<Achieves>();
		// Upgrade buttons rebuild the four stats at start. Each stat is the unit's base in stCurCh
		// plus the saved bonus at slot unit*4+i+TypeOfUpgredaer, which is the same slot the
		// upgrade purchase writes. For unit 1 with TypeOfUpgredaer 2, stat 0 reads slot 6.
		if (ButType == BType.upgrade)
		{
			GlobalSv.ReadData();
			for(int i =0;i<4;i++)
			{
				ZomUpgrControl.currentCharacteristic[i] = ZomUpgrControl.stCurCh[ZomUpgrControl.ExperimentalUnitNumber*4+i] + GlobalSv.GetInt(ZomUpgrControl.ExperimentalUnitNumber*4+i+ZomUpgrControl.TypeOfUpgredaer);
			}
		}
	}
	void Update () {
		if (ButType == BType.zamok) 
		{
			delta = ZomUpgrControl.OpneCosts[ZomUpgrControl.ExperimentalUnitNumber];
			ZombieOpenCost.text = delta.ToString();
		}
		if (ButType == BType.upgrade) 
		{
			// Levels up to 8 can still be bought. The cost index is the level minus 2, so the
			// unit's level must be at least 2 here.
			if(ZomUpgrControl.upgrLevels[ZomUpgrControl.ExperimentalUnitNumber] <= 8)
			{
				delta = ZomUpgrControl.upgrCosts[ZomUpgrControl.upgrLevels[ZomUpgrControl.ExperimentalUnitNumber]-2];
				if(ZombieOpenCost.GetComponent<LanguageController>().LangChanged == "Rus")
				{
					
					// The price is cut down to whole hundreds and shown in thousands, so 12345
					// gives 123 hundreds, then 12300, then "12.3k". Child 1 sits further right
					// once the price exceeds 10000.
					ZombieOpenCost.text = "УЛУЧШИТЬ "+(Mathf.Floor(delta/100f)*100f/1000f).ToString()+"k";
					if(delta >10000)
					transform.GetChild(1).localPosition = new Vector3(0.93f,transform.GetChild(1).localPosition.y,transform.GetChild(1).localPosition.z);
					else
						transform.GetChild(1).localPosition = new Vector3(0.87f,transform.GetChild(1).localPosition.y,transform.GetChild(1).localPosition.z);
				}
				else
				{
					ZombieOpenCost.text = "UPGRADE "+(Mathf.Floor(delta/100f)*100f/1000f).ToString()+"k";
					if(delta > 10000)
						transform.GetChild(1).localPosition = new Vector3(0.87f,transform.GetChild(1).localPosition.y,transform.GetChild(1).localPosition.z);
					else
						transform.GetChild(1).localPosition = new Vector3(0.80f,transform.GetChild(1).localPosition.y,transform.GetChild(1).localPosition.z);
                }
			}
			else
			{
				// At max level the label is centred and child 1 is hidden.
				ZombieOpenCost.transform.localPosition = new Vector3(0.0f,ZombieOpenCost.transform.localPosition.y,ZombieOpenCost.transform.localPosition.z);
				transform.GetChild(1).gameObject.SetActive(false);
				if(ZombieOpenCost.GetComponent<LanguageController>().LangChanged == "Rus")
				{
					
					ZombieOpenCost.text = "МАКС УРОВЕНЬ";
				}
				else
				{
					ZombieOpenCost.text = "MAX LEVEL";
				}
                // An achCID2 entry of "0" means nothing is left to report. The max-level
                // achievement is sent once and then the entry is cleared, so later frames skip it.
                if (ZomUpgrControl.achCID2[ZomUpgrControl.ExperimentalUnitNumber] != "0")
                {
                    achivki.SetAchivInMyGame(ZomUpgrControl.achCID2[ZomUpgrControl.ExperimentalUnitNumber]);
                    ZomUpgrControl.achCID2[ZomUpgrControl.ExperimentalUnitNumber] = "0";
                }
            }
		}
		if (ButType == BType.otraslChanger) 
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// A delta of 1 returns to Otrasl and hides this button's parent. Any other value
				// opens Load_M instead.
				if(delta == 1)
				{
				Otrasl.SetActive(true);
				transform.parent.gameObject.SetActive(false);
				}
				else
				{
					Load_M.SetActive(true);
				}
			}
		}
	
	}

	void OnMouseDown()
	{
		if (ButType == BType.otraslChanger) 
		{
            GmSounds.StButPlay(0, 1f);
			Otrasl.SetActive(true);
			// Coins and cristals are loaded into the panel's controller only when one exists. The
			// coin slot is 170 when this button's own controller has TypeOfUpgredaer 148 or 171,
			// and 1 otherwise.
			if(Otrasl.GetComponentInChildren<ZombieUpgradeController>()!=null)
			{
				GlobalSv.ReadData();
				if(ZomUpgrControl.TypeOfUpgredaer == 148 || ZomUpgrControl.TypeOfUpgredaer == 171)
				{
				Otrasl.GetComponentInChildren<ZombieUpgradeController>().coins = GlobalSv.GetInt(170);
				}
				else
				{
				Otrasl.GetComponentInChildren<ZombieUpgradeController>().coins = GlobalSv.GetInt(1);
				}
				Otrasl.GetComponentInChildren<ZombieUpgradeController>().cristals = GlobalSv.GetInt(50);
			}
			transform.parent.gameObject.SetActive(false);
		}
		if (ButType == BType.strelki) 
		{
			// A click is refused when the step would leave the range 0 to unitMarks.Length-1. A
			// refused click plays no sound and changes nothing.
			if ((delta > 0 && ZomUpgrControl.ExperimentalUnitNumber < (ZomUpgrControl.unitMarks.Length-1)) || (delta < 0 && ZomUpgrControl.ExperimentalUnitNumber > 0)) 
			{
				ZomUpgrControl.ExperimentalUnitNumber += delta;
                GmSounds.StButPlay(1, 1f);
				GlobalSv.ReadData();
				for(int i =0;i<4;i++)
				{
					ZomUpgrControl.currentCharacteristic[i] = ZomUpgrControl.stCurCh[ZomUpgrControl.ExperimentalUnitNumber*4+i] + GlobalSv.GetInt(ZomUpgrControl.ExperimentalUnitNumber*4+i+ZomUpgrControl.TypeOfUpgredaer);
				}
			}
		}
		if (ButType == BType.zamok) 
		{
				// Unlocking lowers the unit's OpneCosts by delta. Because Update set delta from
				// that entry, the cost drops to zero. The unlock flag goes to slot 20+unit for
				// TypeOfUpgredaer 2 or 148, and to 44+unit for 25 or 171.
				if (ZomUpgrControl.cristals >= delta)
				{
					GmSounds.PlaySound(labSounds[0],1);
					ZomUpgrControl.cristals-=delta;
					ZomUpgrControl.OpneCosts[ZomUpgrControl.ExperimentalUnitNumber]-=delta;
					GlobalSv.whatToSave[50] = ZomUpgrControl.cristals.ToString();
				if(ZomUpgrControl.TypeOfUpgredaer == 2 || ZomUpgrControl.TypeOfUpgredaer == 148)
				{
					GlobalSv.whatToSave[20+ZomUpgrControl.ExperimentalUnitNumber] = 1.ToString();
				}
				else if(ZomUpgrControl.TypeOfUpgredaer == 25 || ZomUpgrControl.TypeOfUpgredaer == 171)
				{
					GlobalSv.whatToSave[44+ZomUpgrControl.ExperimentalUnitNumber] = 1.ToString();
				}
                    if (ZomUpgrControl.achCID[ZomUpgrControl.ExperimentalUnitNumber] != "0")
                    {
                        achivki.SetAchivInMyGame(ZomUpgrControl.achCID[ZomUpgrControl.ExperimentalUnitNumber]);
                    }

                    GlobalSv.Saving();
				}
				else
				{
					// With too few cristals, the child AboutWimActivator shows actobg and hides
					// deactobg.
					GetComponentInChildren<AboutWimActivator>().actobg.SetActive(true); 
					GetComponentInChildren<AboutWimActivator>().deactobg.SetActive(false); 
				}
		}
		if (ButType == BType.upgrade) 
		{
			if(ZomUpgrControl.upgrLevels[ZomUpgrControl.ExperimentalUnitNumber] <= 8)
			{
				if(ZomUpgrControl.coins-delta>=0)
				{
					GmSounds.PlaySound(labSounds[0],1f);
					ZomUpgrControl.coins-=delta;

					// Stats whose base exceeds 7 grow by (level+1)/3 while they are below 15.
					// Other stats grow by level/5. Both use integer division on the level before
					// it is raised, so level 4 gives 1 and 0, and level 5 gives 2 and 1.
					for(int i =0;i<4;i++)
					{
                        if (ZomUpgrControl.stCurCh[ZomUpgrControl.ExperimentalUnitNumber * 4 + i] > 7)
                        {
                            if(ZomUpgrControl.currentCharacteristic[i] < 15)
					        ZomUpgrControl.currentCharacteristic[i] += (ZomUpgrControl.upgrLevels[ZomUpgrControl.ExperimentalUnitNumber]+1)/3;
                        }
                        else
                        {
						ZomUpgrControl.currentCharacteristic[i] += ZomUpgrControl.upgrLevels[ZomUpgrControl.ExperimentalUnitNumber]/5;
                        }
					}
					ZomUpgrControl.upgrLevels[ZomUpgrControl.ExperimentalUnitNumber]++;
					if(ZomUpgrControl.TypeOfUpgredaer == 148 || ZomUpgrControl.TypeOfUpgredaer == 171)
					{
					GlobalSv.whatToSave[170] = ZomUpgrControl.coins.ToString();
					}
					else
					{
					GlobalSv.whatToSave[1] = ZomUpgrControl.coins.ToString();
					}
					// The stored bonus is current minus base, which Start and the strelki branch
					// add back to stCurCh.
					for(int i =0;i<4;i++)
					{
						GlobalSv.whatToSave[ZomUpgrControl.ExperimentalUnitNumber*4+i+ZomUpgrControl.TypeOfUpgredaer] = (ZomUpgrControl.currentCharacteristic[i]-ZomUpgrControl.stCurCh[ZomUpgrControl.ExperimentalUnitNumber*4+i]).ToString();
					}
					// Each TypeOfUpgredaer keeps its five unit levels in its own block: 58-62,
					// 63-67, 195-199 or 200-204.
					if(ZomUpgrControl.TypeOfUpgredaer == 2)
					{
					for(int i=58;i<63;i++)
					{
						GlobalSv.whatToSave[i] = ZomUpgrControl.upgrLevels[i-58].ToString();
					}
					}
					else if(ZomUpgrControl.TypeOfUpgredaer == 25)
					{
						for(int i=63;i<68;i++)
						{
							GlobalSv.whatToSave[i] = ZomUpgrControl.upgrLevels[i-63].ToString();
						}
					}
					else if(ZomUpgrControl.TypeOfUpgredaer == 148)
					{
						for(int i=195;i<200;i++)
						{
							GlobalSv.whatToSave[i] = ZomUpgrControl.upgrLevels[i-195].ToString();
						}
					}
					else if(ZomUpgrControl.TypeOfUpgredaer == 171)
					{
						for(int i=200;i<205;i++)
						{
							GlobalSv.whatToSave[i] = ZomUpgrControl.upgrLevels[i-200].ToString();
						}
					}
					GlobalSv.Saving();
				}
				else
				{
					// labSounds[1] marks a refused purchase: here too few coins, below a unit
					// already past level 8.
					GmSounds.PlaySound(labSounds[1],1f);
				}
			}
			else
			{
				GmSounds.PlaySound(labSounds[1],1f);
			}
		}
	}
}
