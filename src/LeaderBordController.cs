/*
 * Runs the end-of-round score board for the two modes named by the editor's modchanged: "GOD",
 * scored by finishing time in seconds, and "ENDLESS", scored by waves and kills. FaledMode and
 * SetWinTime set which meshes show; SetWinTime also works out coins, posts the score through
 * Achieves and adds coins to the editor's expRange or expRange2, then ends in ShowSc, which
 * reloads GlobalSave and prints best and current scores. Update runs a short countdown after load,
 * then in ENDLESS rewrites the summary every frame while scoremeshs[8] is active.
 */
using UnityEngine;

public class LeaderBordController : MonoBehaviour {

	public TextMesh[] scoremeshs;
	public GameObject recDubObg;
	public Animator myAn;

	/// <summary>
	/// Parallel arrays, one entry per GOD time bracket: deltsgod is the bracket's time limit,
	/// coinsfortimesgod its fixed coins, bonusvalsgod the coins per second left under the limit.
	/// </summary>
	public int[]deltsgod;
	public int[]coinsfortimesgod;
	public int[]bonusvalsgod;

	public int dopmoneyendless;
	private Achieves achs;
	private GlobalSave gs;
	private GloabalVars gb;
	private LevelsEditor YrEd;
	private int coines;
	private int curkils;
	/// <summary>
	/// Coin multiplier; every award adds coines/doubleMoney to the editor totals, the undoubled
	/// amount.
	/// </summary>
	public int doubleMoney=1;
	private int p=10;



	// Use this for initialization
	void Start () 
	{
		achs = GameObject.FindGameObjectWithTag ("Achivements").GetComponent<Achieves> ();
		YrEd=GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
		gb=GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
		gs=GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
	}
	void Update()
		{
			// p starts at 10: frames with p 3 and 2 call ShowSc, tapping TapZone first if
			// lastWasGameScene is set, and the frame with p 1 sets lastWasGameScene, which
			// LevelsEditor clears again outside scene 5.
			if(p>0)
			{
				if(p<2)
				{
				YrEd.lastWasGameScene=true;
				}
				else if(p<4)
				{
					if(YrEd.lastWasGameScene==true)
					{
						transform.FindChild("TapZone").gameObject.SendMessage("MyMouseDown");
					}
					// The best-score mesh shows only when the board was not reached straight from
					// the game scene.
					ShowSc(!YrEd.lastWasGameScene,0);
				}
				p--;
			}
			if(YrEd.modchanged=="ENDLESS")
				{
					if(scoremeshs[8].gameObject.activeInHierarchy)
					{
					if(gb.PlayerWin==true)
						{
						string[] vals=new string[3];
						if(curkils*dopmoneyendless>=1000)
							{
							// Values of 1000 and up are cut to hundreds and shown in thousands:
							// 12345 / 100 = 123 by integer division, 123 × 100 / 1000 = 12.3,
							// shown "12.3k".
							vals[0]=(Mathf.Floor((curkils*dopmoneyendless)/100)*100/1000).ToString()+"k";
							}
						else
							{
							vals[0]=(curkils*dopmoneyendless).ToString();
							}
						if(gb.PlExperience>=1000)
							{
							vals[1]=(Mathf.Floor((gb.PlExperience)/100)*100/1000).ToString()+"k";
							}
						else
							{
							vals[1]=(gb.PlExperience).ToString();
							}
						if(coines>=1000)
							{
							vals[2]=(Mathf.Floor((coines)/100)*100/1000).ToString()+"k";
							}
						else
							{
							vals[2]=(coines).ToString();
							}
						if(GetComponent<LanguageController>().LangChanged=="Eng")
							{
							   // CurrentLevel-2 is used as the number of waves survived, with
							   // TotalKills giving the total kills over those waves.
							   scoremeshs[8].text="Experienced waves: "+(YrEd.CurrentLevel-2).ToString()
								+"\nKills: \n -Current wave: "+curkils+"\n -All waves: "+(TotalKills(YrEd.CurrentLevel-2)).ToString()+"\nCoins: "+"\n -For kills: "+curkils+"*"+dopmoneyendless.ToString()+"="+vals[0]+"\n -Collected: "+vals[1]+"\n -Total for wave: "+vals[2];
							}
						else
							{
							scoremeshs[8].text="Пережитые волны: "+(YrEd.CurrentLevel-2).ToString()
								+"\nУбийства: \n -Текущая волна: "+curkils+"\n -Все волны: "+(TotalKills(YrEd.CurrentLevel-2)).ToString()+"\nМонеты: "+"\n -За убийства: "+curkils+"*"+dopmoneyendless.ToString()+"="+vals[0]+"\n -Собранные: "+vals[1]+"\n -Всего за волну: "+vals[2];
							}
						}
					else
						{
							if(GetComponent<LanguageController>().LangChanged=="Eng")
							{
								scoremeshs[8].text="YOUR ARMY DEFEATED!\nExperienced waves: "+(YrEd.CurrentLevel-2).ToString()+"\nSlain enemies: "+(TotalKills(YrEd.CurrentLevel-2)).ToString();
							}
							else
								{
								scoremeshs[8].text="ВАША АРМИЯ РАЗГРОМЛЕНА!\nПережитые волны "+(YrEd.CurrentLevel-2).ToString()+"\nУбитые противники "+(TotalKills(YrEd.CurrentLevel-2)).ToString();
								}
						}
					}
				}
		}
	/// <summary>
	/// In ENDLESS, resets save slots 148–194 to "0", 195–204 to "2" and 207 to "0", zeroes
	/// expRange2 and saves, then runs SetWinTime with thistp 1 so total kills are posted with no
	/// coin or crystal award. Other modes show scoremeshs[7] instead.
	/// </summary>
	public void FaledMode()
		{
			myAn.enabled=true;
			scoremeshs[1].gameObject.SetActive(false);
			scoremeshs[2].gameObject.SetActive(false);

			scoremeshs[3].transform.parent.GetComponent<BoxCollider2D>().enabled=true;
			scoremeshs[3].gameObject.SetActive(true);
			scoremeshs[4].gameObject.SetActive(false);
			if(YrEd.modchanged=="ENDLESS")
			{
				for(int i=148; i<195; i++)
					{
						gs.whatToSave[i]="0";
					}
				for(int i=195; i<205; i++)
					{
						gs.whatToSave[i]="2";
					}
				gs.whatToSave[207]="0";
				YrEd.expRange2=0;
				gs.Saving();
				SetWinTime(TotalKills(YrEd.CurrentLevel-2),1);
			}
			else
			{
			
				scoremeshs[7].gameObject.SetActive(true);

			}
		}
		/// <summary>
		/// val is the finishing time in seconds for GOD; in ENDLESS the leaderboard gets TotalKills
		/// instead. thistp 0 also turns on meshes 3 and 5 and the collider; thistp 1 skips the
		/// ENDLESS coin award and the crystals.
		/// </summary>
		public void SetWinTime(long val,int thistp)
		{
		myAn.enabled=true;
			int bracket=0;


		scoremeshs[2].gameObject.SetActive(false);
			
		scoremeshs[1].gameObject.SetActive(false);


		if(thistp==0)
		{
			scoremeshs[3].gameObject.SetActive(true);
			scoremeshs[4].gameObject.SetActive(false);
			scoremeshs[5].gameObject.SetActive(true);

			scoremeshs[3].transform.parent.GetComponent<BoxCollider2D>().enabled=true;
		}
		if (YrEd.modchanged=="GOD")
			{
			// bracket is the first time bracket whose limit is above val. If val is beyond every
			// bracket it is the last, slowest one.
			bracket=deltsgod.Length-1;
			for(int i=0; i<deltsgod.Length; i++)
				{
					if(val<deltsgod[i])
						{
							bracket=i;
						break;
					}
				}
			// Example: deltsgod[0] 60, val 50, bonusvalsgod[0] 10, coinsfortimesgod[0] 500,
			// PlExperience 300 and doubleMoney 1 give (300 + 10 × 10 + 500) × 1 = 900.
			coines=(gb.PlExperience+((deltsgod[bracket]-Mathf.RoundToInt(val))*bonusvalsgod[bracket])+coinsfortimesgod[bracket])*doubleMoney;
			if(!achs.SetScoreInMyGame("LEADERBOARD_GOD_ID",val,"GOD"))
				{
				}
			YrEd.expRange+=coines/doubleMoney;

			string[] vals=new string[4];
			if(coinsfortimesgod[bracket]>=1000)
				{
				vals[0]=(Mathf.Floor((coinsfortimesgod[bracket])/100)*100/1000).ToString()+"k";
				}
			else
				{
				vals[0]=(coinsfortimesgod[bracket]).ToString();
				}
			if(((deltsgod[bracket]-Mathf.RoundToInt(val))*bonusvalsgod[bracket])>=1000)
				{
				vals[1]=(Mathf.Floor(((deltsgod[bracket]-Mathf.RoundToInt(val))*bonusvalsgod[bracket])/100)*100/1000).ToString()+"k";
				}
			else
				{
				vals[1]=((deltsgod[bracket]-Mathf.RoundToInt(val))*bonusvalsgod[bracket]).ToString();
				}
			if(gb.PlExperience>=1000)
				{
				vals[2]=(Mathf.Floor((gb.PlExperience)/100)*100/1000).ToString()+"k";
				}
			else
				{
				vals[2]=(gb.PlExperience).ToString();
				}
			if(coines>=1000)
				{
				vals[3]=(Mathf.Floor((coines)/100)*100/1000).ToString()+"k";
				}
			else
				{
				vals[3]=(coines).ToString();
				}
				if(GetComponent<LanguageController>().LangChanged=="Eng")
					{
						scoremeshs[5].text="Coins for speed: "+vals[0]+"\nBonus coins: "+vals[1]+"\nCoins from game: "+vals[2]+"\nTOTAL COINS: "+vals[3]+"\nTOTAL CRISTALS: "+gb.Cristals.ToString();
					}
				else
					{
						scoremeshs[5].text="Монеты за скорость: "+vals[0]+"\nБонусные монеты: "+vals[1]+"\nМонеты с уровня: "+vals[2]+"\nВСЕГО МОНЕТ: "+vals[3]+"\nВСЕГО КРИСТАЛОВ: "+gb.Cristals.ToString();
					}
			}
		if (YrEd.modchanged=="ENDLESS")
			{
			if(!achs.SetScoreInMyGame("LEADERBOARD_ENDLESS_ID",TotalKills(YrEd.CurrentLevel-2),"ENDLESS"))
			{
			}
			scoremeshs[8].gameObject.SetActive(true);
			if(thistp!=1)
			{
			if(recDubObg!=null)
				{
					recDubObg.SetActive(true);
				}
			// Kills in the last wave, rounded to a multiple of 5: CurrentLevel 5 gives 20 × 1.3² =
			// 33.8, 33.8/5 = 6.76 rounds to 7, so 35. rateStep below is 10 up to 10 waves, 5 for
			// 11–20 and 1 beyond.
			curkils=(Mathf.RoundToInt((20*Mathf.Pow(1.3f,(YrEd.CurrentLevel-3)))/5f)*5);
			int rateStep=10;
			if(YrEd.CurrentLevel-2>10)
			{
			rateStep=5;
			}
			if(YrEd.CurrentLevel-2>20)
			{
			rateStep=1;
			}
			// Random.Range(4000,8000) gives an int up to 7999; integer division by curkils and
			// rateStep, then ×rateStep, floors the per-kill coins to a multiple of rateStep:
			// 6000/35 = 171, 171/10 = 17, so 170.
			dopmoneyendless=(Mathf.RoundToInt((Random.Range(4000,8000)/curkils/rateStep))*rateStep);
			// The division gives 0 when curkils × rateStep exceeds the draw, so the rate is raised
			// to 1.
			if(dopmoneyendless==0)
				{
					dopmoneyendless=1;
				}
			coines=(gb.PlExperience+(curkils*dopmoneyendless))*doubleMoney;
			YrEd.expRange2+=coines/doubleMoney;
			scoremeshs[3].transform.parent.GetComponent<BoxCollider2D>().enabled=true;
			}
			}
			// Crystals from the round go to the editor total on every call but thistp 1.
			if(thistp!=1)
			{
				YrEd.cristals+=gb.Cristals;
			}
			ShowSc(false,val);
		}
	public void ShowBoard()
		{
			if (YrEd.modchanged=="GOD")
				{
					if(!achs.ShowLeadBord("LEADERBOARD_GOD_ID"))
					{
					}
				}
			if (YrEd.modchanged=="ENDLESS")
				{
					if(!achs.ShowLeadBord("LEADERBOARD_ENDLESS_ID"))
					{
					}
				}
		}
	/// <summary>
	/// val toggles the best-score mesh: scoremeshs[1] in GOD, scoremeshs[2] in ENDLESS. GOD shows
	/// the saved best time from slot 205 and the current time cursc as mm:ss; ENDLESS shows slot
	/// 206 and the current TotalKills.
	/// </summary>
	private void ShowSc(bool val, long cursc)
		{
			gs.ReadData();
			int mins=0;
		int secs=0;
		int curMins=Mathf.RoundToInt(cursc)/60;
		int curSecs=Mathf.RoundToInt(cursc)-(60*curMins);


		if(YrEd.modchanged=="GOD")
			{


			mins=gs.GetInt(205)/60;
			secs=gs.GetInt(205)-(60*mins);
			scoremeshs[1].gameObject.SetActive(val);
			scoremeshs[2].gameObject.SetActive(false);
			
		


			// Each part gets a leading 0 when it is 9 or less: 65 seconds gives 1 and 5, shown
			// "01:05".
			if(Mathf.Round(secs)>9)
			{
				if(Mathf.Round(mins)>9)
				{
				scoremeshs[0].text=mins.ToString()+":"+Mathf.Round(secs).ToString();
				}
				else
				{
				scoremeshs[0].text="0"+mins.ToString()+":"+Mathf.Round(secs).ToString();
				}
			}
			else
			{
				if(Mathf.Round(mins)>9)
				{
				scoremeshs[0].text=mins.ToString()+":0"+Mathf.Round(secs).ToString();
				}
				else
				{
				scoremeshs[0].text="0"+mins.ToString()+":0"+Mathf.Round(secs).ToString();
				}
			}


			if(Mathf.Round(curSecs)>9)
			{
				if(Mathf.Round(curMins)>9)
				{
					scoremeshs[6].text=curMins.ToString()+":"+Mathf.Round(curSecs).ToString();
				}
				else
				{
					scoremeshs[6].text="0"+curMins.ToString()+":"+Mathf.Round(curSecs).ToString();
				}
			}
			else
			{
				if(Mathf.Round(curMins)>9)
				{
					scoremeshs[6].text=curMins.ToString()+":0"+Mathf.Round(curSecs).ToString();
				}
				else
				{
					scoremeshs[6].text="0"+curMins.ToString()+":0"+Mathf.Round(curSecs).ToString();
				}
			}
		}

		if (YrEd.modchanged=="ENDLESS")
			{
				scoremeshs[1].gameObject.SetActive(false);
				scoremeshs[2].gameObject.SetActive(val);
				scoremeshs[0].text=gs.GetInt(206).ToString();
				scoremeshs[6].text=TotalKills(YrEd.CurrentLevel-2).ToString();
			}
	}
	/// <summary>
	/// Sum of 20 × 1.3^k for k = 0..n−1, rounded to a multiple of 5, plus gb.totalLikls: n 2 gives
	/// 20 × 0.69 / 0.3 = 46, 46/5 = 9.2 rounds to 9, so 45 plus totalLikls.
	/// </summary>
	public int TotalKills(int n)
		{
			float sum = (20 * (Mathf.Pow(1.3f,n) - 1)) / (1.3f - 1f);
            return (Mathf.RoundToInt((sum/5))*5+gb.totalLikls);


    }
	}
