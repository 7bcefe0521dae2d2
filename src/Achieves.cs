/*
 * Connects the game to Google Play Games. Start loads saved achievement ids from save slots 68 to
 * 107, activates the platform and signs in; after a successful sign-in, every loaded id is
 * reported again at 100%. Scores for the GOD and ENDLESS modes are kept in save slots 205 and 206
 * before being reported, and new achievement ids are appended to the save slots. A failed sign-in,
 * a failed achievement report, or opening achievements while signed out spawns ErrorMessage near
 * the top of the screen.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Achieves : MonoBehaviour {
	public GameObject ErrorMessage;
	public string[] achivIds;

	private GlobalSave gs;
	private Vector3 InicPos;
	private bool isNew;
	private int idCount=0;
	private int storedCount;

	// Use this for initialization
	void Start () {
		gs=GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
		gs.ReadData();
		// Counts the non-"0" entries among the 40 slots from 68 to 107; for example, ids in slots
		// 68, 69 and 70 give idCount 3.
		for(int i=0;i<40;i++){
			if(gs.saves[i+68]!="0"){
				idCount+=1;
			}
		}
		achivIds=new string[idCount];
		for(int i=0;i<achivIds.Length;i++){
			if(gs.saves[i+68]!="0"){
			achivIds[i]=gs.saves[i+68];
			}
		}
		// storedCount marks the next free slot offset that SetAchivInMyGame appends to.
		storedCount=achivIds.Length;
		InicilisationInMyGame();

		DontDestroyOnLoad(this);

	}

	public bool SetScoreInMyGame(string name, long val,string tp){
		gs.ReadData();
		bool suc=false;
		int saveSpot=0;
		// GOD keeps the lowest non-zero value, and 0 means nothing is stored yet: stored 120 with
		// val 90 saves 90, while val 150 keeps 120.
		if(tp=="GOD"){
			saveSpot=205;
			if(gs.GetInt(saveSpot)>val || gs.GetInt(saveSpot)==0){
				gs.whatToSave[saveSpot]=val.ToString();
				gs.Saving();
			}

		}
		// ENDLESS keeps the highest value instead.
		if(tp=="ENDLESS"){
			saveSpot=206;
			if(gs.GetInt(saveSpot)<val){
				gs.whatToSave[saveSpot]=val.ToString();
				gs.Saving();
			}
		}
		// Reports the stored best rather than val; any other tp leaves saveSpot at 0, so slot 0 is
		// reported.
		gs.ReadData();
		if (Social.localUser.authenticated) {
			Social.ReportScore(gs.GetInt(saveSpot), name, (bool success) =>{
				if(success){
					suc=true;
				}
			});
		}
		return suc;
	}

	public bool ShowLeadBord(string name){
		bool suc=true;
		// The cast needs Social.Active to be the PlayGamesPlatform that InicilisationInMyGame
		// activated.
		if(Social.localUser.authenticated){

			((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(name);


		}else{
			suc=false;
		}
		return suc;
	}

	
	public void SetAchivInMyGame(string name){
		isNew=true;
		// Only the first storedCount slots are checked for duplicates; new ids append at slot
		// 68+storedCount.
		for(int i=0;i<storedCount;i++){
				if(gs.whatToSave[i+68]==name){
				isNew=false;
				}
			}
			if(isNew){
			gs.whatToSave[storedCount+68]=name;
			gs.Saving();
			storedCount+=1;

				}


		if (Social.localUser.authenticated) {
			Social.ReportProgress(name, 100.0f, (bool success) => {
				if (!success) {
				// Places the error 35 pixels below the top centre of the screen, at this object's
				// z.
				InicPos=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height-35,0));
				Instantiate(ErrorMessage,new Vector3(InicPos.x,InicPos.y,transform.position.z),transform.rotation);							
				}
			});
		} 

	}

	public void ShowAchiveInMyGame(){
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI();
		}else{
				InicPos=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height-35,0));
				Instantiate(ErrorMessage,new Vector3(InicPos.x,InicPos.y,transform.position.z),transform.rotation);							
		}
	}

	public void SinxroVazatron(){
		// Results are ignored. achivIds holds only what Start loaded.
		for(int i=0;i<achivIds.Length;i++){
		Social.ReportProgress(achivIds[i], 100.0f, (bool success) => {});
		}
	}

	public void InicilisationInMyGame(){
		PlayGamesClientConfiguration config=new PlayGamesClientConfiguration.Builder().Build();
		// Activation comes before Authenticate so that Social calls go to Play Games.
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool success) => {
			if (!success) {
				InicPos=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height-35,0));
				Instantiate(ErrorMessage,new Vector3(InicPos.x,InicPos.y,transform.position.z),transform.rotation);				
			}else{
				SinxroVazatron();
			}
		});
	}

	public void DisInicilisationInMyGame(){
	Debug.Log("desigedningame");
	}
}
