/*
 * Tracks a tower's health, draws it as a LineRenderer bar and ends the match at zero. Start scales
 * THP by level in campaign mode (ModeType false), and in endless mode past level 2 it loads a type
 * 0 tower's health from save slot 207. Update redraws the bar and keeps GlobV.BaseHpIsMax current
 * for type 0. At zero it declares a win if TowerType is 1 and a loss otherwise, opens the matching
 * panel once, and hides the sprite and shows fire every frame.
 */
using UnityEngine;

public class TowerHP : MonoBehaviour {
    public float THP, maxHP;
    public GameObject fire;
    public GameObject[] WhatObgsToShow;
    public LineRenderer HpBar;
    public int TowerType;
    public GameObject pristroiki;
    private float startHp;
    private GloabalVars GlobV;
    private GlobalSave GlobSaver;
    private LevelsEditor levEtor;		
    private int prisvoitZnach = 1;
    void Start() {
        GlobV = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
        levEtor = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
        GlobSaver = GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
        if (GlobV.ModeType == false) {
            // With THP 100 at level 4, a type 1 tower gets 100 + 100*4/2 = 300 and any other type
            // gets 100 + 100*4/4 = 200.
            if (TowerType == 1) {
                THP += THP * levEtor.CurrentLevel /2;            
            }
			else {
            THP += THP * levEtor.CurrentLevel /4f;
            }
        }
        // startHp is taken before the endless override, so the bar shows the saved health as a
        // fraction of the full scaled value.
        startHp = THP;
		
		if (levEtor.modchanged=="ENDLESS" && TowerType == 0 && levEtor.CurrentLevel>2) {
			GlobSaver.ReadData();	
			// Equivalent to setting THP to the saved value.
			THP -= THP - GlobSaver.GetFloat(207);
		}
    }
    void Update() {

        if (THP > 0) {

            HpBar.SetPosition(1, new Vector3(THP / startHp * maxHP, 0, 0));

        }
        if (TowerType == 0) {
            if (THP < startHp && GlobV.BaseHpIsMax == true) {
                GlobV.BaseHpIsMax = false;
            }
        }
		else {
			if (levEtor.modchanged=="ENDLESS") {
				// In endless mode, towers of any type but 0 are refilled each frame before the
				// zero check below, so they cannot end the match here.
				THP = startHp;	
			}
		}

        if (THP <= 0f) {
            THP = 0f;
            GlobV.GameIsOver = true;

            // prisvoitZnach lets the win or loss panels open only on the first frame at zero.
            if (prisvoitZnach > 0) {
                if (TowerType == 1) {
					if (levEtor.modchanged == "GOD") {
						GlobV.PlayerWin = true;		
						GlobV.ExpCount = true;	
						// Win time is given in seconds, so 2 minutes 15 seconds gives 135.
						WhatObgsToShow[0].GetComponent<LeaderBordController>().SetWinTime(Mathf.RoundToInt(GlobV.dopmin*60 + GlobV.dopsec),0);
					}				     	
                    GlobV.PlayerWin = true;
                    // Finishing level 28 marks the game finished and unlocks one more level if it
                    // was the highest reached.
                    if (levEtor.CurrentLevel == 28) {
                            if (WhatObgsToShow[2]!=null) {
                                GlobV.ExpCount = true;
                                levEtor.gameFinished = true;
                                if (levEtor.CurrentLevel==levEtor.maxLevel) {
                                    levEtor.maxLevel++;
                                }
                                WhatObgsToShow[2].SetActive(true);
                            }
                    }
                    else {
                        if (GlobV.ModeType == false) {
                            if (levEtor.CurrentLevel == levEtor.maxLevel) {
                                if (WhatObgsToShow[0] != null){    
                                    WhatObgsToShow[0].SetActive(true);
                                }                      
                            }
                            else {
                                if (WhatObgsToShow[1] != null && WhatObgsToShow[0] != null){                               
                                WhatObgsToShow[1].SetActive(true);
                                }
                            }
                        }                      
                    }
                    
                //показ Выиграл вместо каторки
                }
                else {
					if (GlobV.ModeType == false) {
                    	if (WhatObgsToShow[0] != null){    
							WhatObgsToShow[0].SetActive(true);
						}
					}
					else {
						WhatObgsToShow[0].GetComponent<LeaderBordController>().FaledMode ();
                        
					}
                    // Показ Проиграл 
                }
                prisvoitZnach = 0;
            }
            HpBar.SetPosition(1, new Vector3(0f, 0f, 0f));
            transform.FindChild("Grafics").GetComponent<SpriteRenderer>().enabled = false;
            if (pristroiki!=null) {
                pristroiki.SetActive(false);
            }
            fire.SetActive(true);
        }
    }
}
