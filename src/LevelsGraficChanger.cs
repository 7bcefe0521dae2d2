/*
 * Picks a background index regNum from the editor's CurrentLevel, or at random from 0 to 6 when
 * GlobalVars.ModeType is set, then puts FonsSprites1[regNum] on FonsObgs1[0] and
 * FonsSprites2[regNum] on every FonsObgs2 renderer. It also clears the editor's gameFinished at
 * scene start.
 */
using UnityEngine;

public class LevelsGraficChanger : MonoBehaviour {

	private LevelsEditor levEd;
	public Sprite[] FonsSprites1;
	public Sprite[] FonsSprites2;
	public SpriteRenderer[] FonsObgs1;
	public SpriteRenderer[] FonsObgs2;
	private int regNum;

	// Use this for initialization
	void Start ()
	{
		levEd = GameObject.FindGameObjectWithTag ("levelEditor").GetComponent<LevelsEditor> ();
		levEd.gameFinished=false;
		if(levEd.CurrentLevel>24)
			{
				if(levEd.CurrentLevel==25)
					{
						regNum=3;
					}
				else
					{
						regNum=6;
					}
			}
		else if (levEd.CurrentLevel>22)
			{
				regNum=5;
			}
		else if (levEd.CurrentLevel>19)
		{
			regNum=4;
		}
		else if (levEd.CurrentLevel>13)
		{
			// Levels 14–15 use 0, levels 16, 18 and 19 use 3, and level 17 uses 6.
			if(levEd.CurrentLevel>15)
				{
					if(levEd.CurrentLevel==17)
						{
							regNum=6;
						}
					else
						{
							regNum=3;
						}
				}
				else
				{regNum=0;}
		}
		else if(levEd.CurrentLevel>9)
			{
				regNum=2;
			}
		else if(levEd.CurrentLevel>6)
			{
				regNum=1;
			}
		else if (levEd.CurrentLevel>3)
			{
				regNum=3;
			}
		else if (levEd.CurrentLevel==2)
		{
			regNum=6;
		}
		else if (levEd.CurrentLevel==3)
		{

			regNum=3;
		}
		else
			{
				// Level 1 and below only turn on FonsObgs1[1] and keep regNum 0.
				FonsObgs1[1].gameObject.SetActive(true);
			}
		if (GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>().ModeType) 
			{
				regNum=Random.Range(0,7);
			}
		FonsObgs1[0].sprite=FonsSprites1[regNum];
		for(int i=0; i<FonsObgs2.Length; i++)
			{
				FonsObgs2[i].sprite=FonsSprites2[regNum];
			}
	}
}
