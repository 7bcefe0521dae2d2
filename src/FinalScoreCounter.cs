/*
 * Counts reward figures up on screen in two roles, chosen by IsStats. Without IsStats, a click
 * rolls a random coin or crystal prize, Update animates it, and after a pause the object activates
 * Stats, hands it the prize and destroys itself. With IsStats and a Stats reference, it waits,
 * then shows Stats. With IsStats and no Stats, Start records experience, crystals and play time
 * from GloabalVars, credits crystals and experience to LevelsEditor, and Update ticks each figure
 * up in sequence, grants achievements and writes the TextMeshes. A click skips the animation to
 * the final values.
 */
using UnityEngine;

public class FinalScoreCounter : MonoBehaviour {
public GameObject cristalsObg;
public GameObject coinsObg;
public GameObject Stats;
public int MaxCoins;
public int MaxCristals;
public int[] maxVals;
public TextMesh[] statsValues;
public int[] values;
public bool IsStats;
private bool countFinal;
private GloabalVars Glb;
public LevelsEditor levelEddtor;
private Achieves dostig;
/// <summary>
/// Step size for the experience tallies; it is lowered until it divides the target exactly, so
/// repeated steps land on the total.
/// </summary>
private int delitel=200;
private int cristals;
private int coins;
/// <summary>
/// Starts at -1, so the first timed step waits one extra second.
/// </summary>
private float tm=-1;
private int rndValue;
/// <summary>
/// One-shot guards for achievements; each is zeroed after its report so it fires at most once per
/// instance.
/// </summary>
private int achAd=1;
private int achAd2=1;
private int achAd3=1;
private int achAd4=1;
private int achAd5=1;
private int achAd6=1;
void Start () {
Glb=GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
	levelEddtor=GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
	dostig=GameObject.FindGameObjectWithTag("Achivements").GetComponent<Achieves>();
	if(IsStats&&Stats==null)
	{
		maxVals[0]=Glb.PlExperience;
		maxVals[1]=Glb.Cristals;
		maxVals[2]=Mathf.RoundToInt(Glb.MinsInGame);
		maxVals[3]=Mathf.RoundToInt(Glb.SecondsInGame);
		maxVals[5]=maxVals[1]+MaxCristals;
		values[2]=Mathf.RoundToInt(Glb.MinsInGame);
		values[3]=Mathf.RoundToInt(Glb.SecondsInGame);
		levelEddtor.cristals+=maxVals[5];
		if(levelEddtor.CurrentLevel==levelEddtor.maxLevel)
		      	{
			// First completion of the furthest level: experience plus coins plus ten per second
			// played, and the next level unlocks; for example, 500 + 1000 + 90 s × 10 = 2400.
			maxVals[4]=maxVals[0]+MaxCoins+(maxVals[2]*60+maxVals[3])*10;
			levelEddtor.expRange+=maxVals[4];
				levelEddtor.maxLevel=levelEddtor.CurrentLevel+1;
		      	}else
		      	{
			// Replays earn a hundredth of that sum, rounded, times CurrentLevel+1: 2400 on level 2
			// gives 24 × 3 = 72.
			maxVals[4]=Mathf.RoundToInt((maxVals[0]+MaxCoins+(maxVals[2]*60+maxVals[3])*10)/100f)*(levelEddtor.CurrentLevel+1);
			levelEddtor.expRange+=maxVals[4];
		      	}
		if(levelEddtor.CurrentLevel==0)
       	{
			cristalsObg.SetActive(true);
		}
		Glb.ExpCount=true;
	}
		
}
void Update ()
{
	if(IsStats)
	{
		if(Stats!=null)
		{
			tm+=Time.deltaTime;
			// The intermediate panel hands over to Stats after 8 × SpeedOfGame seconds.
			if(tm>8*Glb.SpeedOfGame)
			{
				Stats.SetActive(true);
				Destroy(gameObject);
			}
		}else
		{
			if(Glb.PlayerWin) 
			{
				// Start raised maxLevel to CurrentLevel+1 on a first completion, so this condition
				// picks first wins past level 0.
				if(levelEddtor.CurrentLevel==levelEddtor.maxLevel-1&&levelEddtor.CurrentLevel>0)
				{
					if(maxVals[2]>=7&&achAd>0)
					{
						dostig.SetAchivInMyGame("ACHIEVEMENT_ID_1");
						achAd=0;
					}
					if(Glb.MaxPlMozgi==5&&achAd2>0)
					{
						dostig.SetAchivInMyGame("ACHIEVEMENT_ID_2");
						achAd2=0;
					}
					if(Glb.superPowerUsed==false&&achAd3>0)
					{
						dostig.SetAchivInMyGame("ACHIEVEMENT_ID_3");
						achAd3=0;
					}
					if(Glb.BaseHpIsMax&&achAd4>0)
					{
						dostig.SetAchivInMyGame("ACHIEVEMENT_ID_4");
						achAd4=0;
					}
					if(Glb.brainsFactoryUpgraded==false&&achAd5>0)
					{
						dostig.SetAchivInMyGame("ACHIEVEMENT_ID_5");
						achAd5=0;
					}
					if(Glb.MonotonCreateUnits&&achAd6>0)
					{
						dostig.SetAchivInMyGame("ACHIEVEMENT_ID_6");
						achAd6=0;
					}
				}
			}
			if(countFinal)
			{
				values[0]=maxVals[0];
				values[1]=maxVals[1];
				coins=MaxCoins;
				cristals=MaxCristals;
				values[2]=0;
				values[3]=0;
				values[4]=maxVals[4];
				values[5]=maxVals[5];
			}else
			{
				// Delitel drops by one per frame until it divides maxVals[0]; for example, 1230
				// stops at 123, giving ten steps of 123, one every 0.1 s.
				if(maxVals[0]%delitel>0)
				{
					delitel--;	
				}else
				{ if(values[0]<=maxVals[0]-delitel)
				{
					tm+=Time.deltaTime;
					if(tm>0.1f)
					{
						values[0]+=delitel;
						tm=0;
					}
				}else
				{ if(values[1]<=maxVals[1]-1)
				{
					tm+=Time.deltaTime;
					if(tm>1)
					{
						values[1]++;
						tm=0;
					}
				}else
				{
					if(coins<=MaxCoins-100)
					{
						tm+=Time.deltaTime;
						if(tm>0.1f)
						{
							coins+=100;
							tm=0;
						}
					}else
					{
						if(cristals<=MaxCristals-1)
						{
							tm+=Time.deltaTime;
							if(tm>1)
							{
								cristals++;
								tm=0;
							}
						}else
						{
							// Play time counts down one second per frame, borrowing 59 seconds
							// from a minute; the time-bonus label shows ten per second already
							// counted off.
							if(values[3]>0)
							{
								values[3]--;
							}else
							{ 
								if(values[2]>0)
								{
									values[3]=59;
									values[2]--;	
								}else
								{
									// Delitel continues from its current value and drops until it
									// also divides the experience reward.
									if(maxVals[4]%delitel>0)
									{
										delitel--;	
									}else
									{
										if(values[4]<=maxVals[4]-delitel)
										{
											tm+=Time.deltaTime;
											if(tm>0.1f)
											{
												values[4]+=delitel;
												tm=0;
											}
										}else
										{
											if(values[5]<=maxVals[5]-1)
											{
												tm+=Time.deltaTime;
												if(tm>1)
												{
													values[5]++;
													tm=0;
												}
											}
										}
									}
								}
							}
						}
					}
				}
				}
				}
			}
			if(values[0]>=1000)
			{
				// Figures of 1000 or more show as thousands truncated to hundreds, for example
				// "+12.3k".
				statsValues[0].text="+"+(Mathf.Floor(values[0]/100f)*100f/1000f)+"k";
			}else
			{
				statsValues[0].text="+"+values[0]; 
			}
			statsValues[1].text="+"+values[1];
			if(coins>=1000)
			{
				statsValues[2].text="+"+(Mathf.Floor(coins/100f)*100f/1000f)+"k";	
			}else
			{
				statsValues[2].text="+"+coins;
			}
			statsValues[3].text="+"+cristals;
			statsValues[4].text=values[2]+":"+values[3];
			if((((maxVals[2]*60+maxVals[3])-(values[2]*60+values[3]))*10)>=1000)
			{
				statsValues[5].text="+"+(Mathf.Floor(((maxVals[2]*60+maxVals[3])-(values[2]*60+values[3]))*10/100f)*100f/1000f)+"k";	
			}else
			{
				statsValues[5].text="+"+((maxVals[2]*60+maxVals[3])-(values[2]*60+values[3]))*10;
			}
			if(values[4]>=1000)
			{
				statsValues[6].text="+"+(Mathf.Floor(values[4]/100f)*100f/1000f)+"k";
			}else
			{
				statsValues[6].text="+"+values[4];
			}
			statsValues[7].text="+"+values[5];
		}
	} else
	{
		if(MaxCoins>0)
		{
			tm+=Time.deltaTime;
			// Coins rise by 100 every 0.2 s while the text fades in 0.01 alpha per frame; because
			// MaxCoins is a multiple of 100, the count ends exactly on it.
			if(coins<=MaxCoins-100)
			{
				if(tm>0.2f)
				{
					coins+=100;
					tm=0;
				}
			}else
			{
				// Two seconds after the count finishes, the prize is passed to Stats and this
				// object is removed.
				if(tm>2)
				{
					Stats.SetActive(true);
					Stats.GetComponent<FinalScoreCounter>().MaxCoins=MaxCoins;
					Stats.GetComponent<FinalScoreCounter>().MaxCristals=MaxCristals;
					Destroy(gameObject);
				}
			}
			coinsObg.GetComponentInChildren<TextMesh>().text="+"+coins;
			coinsObg.GetComponentInChildren<TextMesh>().color+=new Color(0,0,0,0.01f);
		}
		if(MaxCristals>0)
		{
			tm+=Time.deltaTime;
			if(cristals<=MaxCristals-1)
	 		{
				if(tm>1)
				{
					cristals++;
					tm=0;
				}
			}else
			{
				if(tm>2)
				{
					Stats.SetActive(true);
					Stats.GetComponent<FinalScoreCounter>().MaxCoins=MaxCoins;
					Stats.GetComponent<FinalScoreCounter>().MaxCristals=MaxCristals;
					Destroy(gameObject);
				}
			}
			cristalsObg.GetComponentInChildren<TextMesh>().text="+"+cristals;
			cristalsObg.GetComponentInChildren<TextMesh>().color+=new Color(0,0,0,0.01f);	
		}
	}
}
void OnMouseDown(){
		if(IsStats==false)
		{
		if(GetComponent<Animator>().enabled==false)
			{
				// Random.Range with integers excludes its maximum, so rolls run 1 to 1999; for
				// example, 1000 falls in 851–1400 and gives coins between 2500 and 4200, rounded
				// to hundreds.
				rndValue=Random.Range(1,2000);
				if(rndValue>1800) 
				{
				cristalsObg.SetActive(true);//crystal
				MaxCristals=Random.Range(1,5);
				}
				if(rndValue>1400&&rndValue<=1800) 
				{
				coinsObg.SetActive(true);
				MaxCoins=Mathf.RoundToInt(Random.Range(5000,7500)/100f)*100;
				}
				if(rndValue>850&&rndValue<=1400) 
				{
				coinsObg.SetActive(true); 
				MaxCoins=Mathf.RoundToInt(Random.Range(2500,4200)/100f)*100;
				}
				if(rndValue>400&&rndValue<=850) 
				{
				coinsObg.SetActive(true); //coin
				MaxCoins=Mathf.RoundToInt(Random.Range(1000,2000)/100f)*100;
				}
				if(rndValue<=400) 
				{
					coinsObg.SetActive(true); 
					MaxCoins=Mathf.RoundToInt(Random.Range(500,900)/100f)*100;
				}
				// Enabling the Animator marks the prize as rolled, so later clicks do nothing.
				GetComponent<Animator>().enabled=true;
			}
		}else
		{
			 if(Stats!=null)
			{
				if(tm>1*Glb.SpeedOfGame)
		{
			Stats.SetActive(true);
					Destroy(gameObject);
		}
			}else
			{
				if(Stats==null)
				{
					// Makes the next Update show every figure at its final value.
					countFinal=true;
				if(levelEddtor.CurrentLevel==0)
       			{
				coinsObg.SetActive(true);
				cristalsObg.SetActive(false);
				}
				}
			}
		}
	}
}
