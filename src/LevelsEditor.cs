/*
 * Persistent store of progress, mode and language that other scripts find by the "levelEditor"
 * tag; DontDestroyOnLoad keeps it across scenes. Update reloads the totals from GlobalSave
 * whenever a GlobalVars object is newly found, refreshes maxLevel on scenes 0 and 2, starts the
 * analytics session outside scene 0, and writes the totals back once per won round after
 * gameFinished.
 */
using UnityEngine;

public class LevelsEditor : MonoBehaviour {

	public int CurrentLevel;
	public int maxLevel;
	public int expRange;
	public int expRange2;
	public int cristals;
	public int LangNum;
	public string[] languages;
	public string GameLanguage;
	public string modchanged;
	public bool gameFinished;
	public bool PlayerIsPlaing;
	public bool lastWasGameScene;
	private GlobalSave globSave;
	private GoogleAnalyticsV3 gan;
	private GloabalVars GloV;
	private int winSaveDue;
	private int winUncounted=1;

	void Start () 
	{
		DontDestroyOnLoad (this);
		globSave=GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave> ();
		globSave.ReadData ();
		LangNum = globSave.GetInt (49);
		LanguageChanging ();
	}
	void Update () 
	{

		// lastWasGameScene can stay set only while scene 5 is loaded.
		if (Application.loadedLevel != 5) 
			{
				lastWasGameScene = false;
			}

		if (Application.loadedLevel == 0) 
			{
				GameLanguage = languages [LangNum];
			}
			else
			{
				if(gan==null)
				{
					gan=GameObject.FindGameObjectWithTag("gav3").GetComponent<GoogleAnalyticsV3>();
					gan.StartSession();
				}
			}
		// GloV compares equal to null again once its object is destroyed, so the totals reload and
		// the win flags reset each time a new GlobalVars object is found.
		if (GloV == null && GameObject.FindGameObjectWithTag ("GlobalVars") != null) 
			{
				GloV = GameObject.FindGameObjectWithTag ("GlobalVars").GetComponent<GloabalVars> ();
				globSave.ReadData ();
				expRange=globSave.GetInt(1);
				expRange2=globSave.GetInt(170);
				cristals = globSave.GetInt(50);

				if (CurrentLevel > 0)
				{
					GloV.TutorialIsOver = true;
				}
				winUncounted=1;
				winSaveDue=0;
			}
		if (Application.loadedLevel == 0 || Application.loadedLevel == 2) 
			{
				globSave.ReadData();
				maxLevel=globSave.GetInt(0);
			}
		// winUncounted hands over to winSaveDue, so a win causes just one save per round, made once
		// gameFinished is set.
		if (GloV != null && GloV.ExpCount && GloV.PlayerWin && winUncounted > 0) 
			{
				winSaveDue = 1;
				winUncounted = 0;
			}
		if (gameFinished && winSaveDue > 0) 
			{
				globSave.whatToSave[0]=maxLevel.ToString();
				globSave.whatToSave[1]=expRange.ToString();
				globSave.whatToSave[170]=expRange2.ToString();
				globSave.whatToSave[50]=cristals.ToString();
				globSave.BroadcastMessage("Saving");
				winSaveDue=0;
			}
	}
	/// <summary>
	/// LangNum must be a valid index into languages; the choice is saved in slot 49.
	/// </summary>
	public void LanguageChanging()
		{
			GameLanguage = languages [LangNum];
			globSave.whatToSave[49]=LangNum.ToString();
			globSave.BroadcastMessage("Saving");
		}

    void OnApplicationQuit()
        {
        gan=GameObject.FindGameObjectWithTag("gav3").GetComponent<GoogleAnalyticsV3>();
        gan.StopSession();
        }
}
