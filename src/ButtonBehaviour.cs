/*
 * One component drives many menu buttons. TypeOFButton picks which branches of Start, Update,
 * OnMouseDown and OnMouseUp run, LMark and langOb are the objects it shows or hides, and
 * LevelToLoad is a level, slot or mode number whose meaning depends on the type. Most actions
 * change shared state on the tagged LevelsEditor (CurrentLevel, modchanged, gameFinished,
 * PlayerIsPlaing) or select and reset a GlobalSave slot. The levelEditor and GlobalSave references
 * are re-read every frame in Update for some types, so they pick up those objects once they exist.
 */
using UnityEngine;
using System;


public class ButtonBehaviour : MonoBehaviour {
    /// <summary>
    /// Filled in Start for StartGameButton and in Update for the types listed there; every
    /// OnMouseDown branch that reads it depends on one of those lookups.
    /// </summary>
    LevelsEditor levEdit;
	
	public enum buttonType{restartBut, goToLabButton, goToMapButton, ExitButton, OpenMenu, 
		StartGameButton, startHistory, selectLanguae, optionsButton, new_Game, showAchives, newSaveSlot}
	public buttonType TypeOFButton;
	/// <summary>
	/// Read per type: a level number for StartGameButton and a save slot for startHistory and
	/// newSaveSlot. For restartBut, the ranges 1–999, 0, 1000 and 2000 select different restart
	/// behaviour.
	/// </summary>
	public int LevelToLoad;
	public GameObject LMark;
	public GameObject langOb;
	public bool searchLevelTL;
	private GlobalSave Gls;

	private Achieves ac;

	private GameSounds GmSounds;

	private bool esc;

	// Use this for initialization
	void Start () {
		GmSounds = GameObject.FindGameObjectWithTag ("SoundsInGame").GetComponent<GameSounds> ();
		// Only these two types call into Achieves, so only they look it up.
		if (TypeOFButton == buttonType.ExitButton || TypeOFButton == buttonType.showAchives) {
			ac = GameObject.FindGameObjectWithTag ("Achivements").GetComponent<Achieves> ();
				}
		if (TypeOFButton == buttonType.StartGameButton) {
			levEdit = GameObject.FindGameObjectWithTag ("levelEditor").GetComponent<LevelsEditor> ();
				}
		if (TypeOFButton == buttonType.ExitButton) {
			Time.timeScale = 1;
				}
	}
	
	// Update is called once per frame
	void Update () {
		if (TypeOFButton == buttonType.ExitButton) { 
			// esc is the opposite of LMark's current state, so Escape flips LMark and gives langOb
			// the state LMark had before.
			esc = !LMark.activeInHierarchy;
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				LMark.SetActive(esc);
				langOb.SetActive (!esc);
			}
		}
		if (TypeOFButton == buttonType.new_Game || TypeOFButton == buttonType.newSaveSlot || TypeOFButton == buttonType.startHistory)
		{
			// Looked up each frame, and only while the tagged object exists, so Gls keeps its last
			// value otherwise.
			if (GameObject.FindGameObjectWithTag("GlobalSave") != null)
			{
				Gls = GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
			}
		}
		// For restartBut, levEdit is refreshed only when LevelToLoad is 1–999 or 2000, the two
		// cases in which OnMouseDown reads it.
		if (TypeOFButton == buttonType.selectLanguae || TypeOFButton == buttonType.optionsButton ||
			TypeOFButton == buttonType.goToMapButton || TypeOFButton == buttonType.goToLabButton ||
			(TypeOFButton == buttonType.restartBut && ((LevelToLoad < 1000 && LevelToLoad > 0) || LevelToLoad == 2000)) ||
			(TypeOFButton == buttonType.startHistory || TypeOFButton == buttonType.OpenMenu))
		{
			if (GameObject.FindGameObjectWithTag("levelEditor") != null)
			{
				levEdit = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();
			}
		}

		// Options button with LevelToLoad 1: Escape shows LMark and hides this button's parent.
		if (TypeOFButton == buttonType.optionsButton && LevelToLoad == 1 && Input.GetKeyDown(KeyCode.Escape))
		{
			LMark.SetActive(true);
			transform.parent.gameObject.SetActive(false);
		}
		// Restart with LevelToLoad 1000 also reloads the current scene on Escape.
		if (TypeOFButton == buttonType.restartBut && LevelToLoad == 1000 && Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	void OnMouseDown()
	{
		if (TypeOFButton == buttonType.showAchives) {
			ac.ShowAchiveInMyGame ();
				}
		// Language buttons play their click sound in OnMouseUp instead.
		if (TypeOFButton != buttonType.selectLanguae) {
			GmSounds.StButPlay(0,1);
		}
		if (TypeOFButton == buttonType.restartBut) {
			// Values 1–999 advance CurrentLevel by one and mark the game finished before
			// reloading; for example, CurrentLevel 4 becomes 5.
			if (LevelToLoad < 1000 && LevelToLoad > 0) {
				levEdit.CurrentLevel += 1;
				levEdit.gameFinished = true;
			}
			// Values 0 and 2000 clear the pause flag on GloabalVars and resume the in-game music
			// before reloading.
			if (LevelToLoad == 0 || LevelToLoad == 2000) {
				GameObject.FindGameObjectWithTag ("GlobalVars").GetComponent<GloabalVars> ().pause = false;
				GameObject.FindGameObjectWithTag ("MusicInGame").GetComponent<AudioSource> ().UnPause ();
			}
			// In ENDLESS mode, 2000 also calls FaledMode on LMark's LeaderBordController.
			if (LevelToLoad == 2000 && levEdit.modchanged == "ENDLESS") { 
				LMark.GetComponent<LeaderBordController>().FaledMode();
			}
				// Every restart variant ends by reloading the current scene.
				Application.LoadLevel (Application.loadedLevel);
		}

		if (TypeOFButton == buttonType.OpenMenu) {
			LMark.SetActive (true);
			// Values above 1000 also clear the selected mode.
			if (LevelToLoad > 1000) {
				levEdit.modchanged = String.Empty;
			}
		}

		if (TypeOFButton == buttonType.startHistory) {
			// Selects save slot LevelToLoad before any GetInt, so the reads come from that slot. A
			// positive value at index 0 makes LMark's LoadScene target Map.
			Gls.ChangeDataPath (LevelToLoad);
			if (Gls.GetInt (0)>0){
				LMark.GetComponent<LoadScene>().levelName = "Map";
			}
			// The current year, then month, then day is compared with the values stored at 51, 52
			// and 53. The first one that is greater shows langOb with its Ruletka cheking set,
			// stops play and hides this menu; otherwise LMark is shown. For example, an equal year
			// with stored month 5 and current month 6 takes the month branch.
			if (System.DateTime.Now.Year > Gls.GetInt (51)) {
				langOb.SetActive (true);
				levEdit.PlayerIsPlaing = false;
				langOb.GetComponent<Ruletka> ().cheking = true;
				transform.parent.gameObject.SetActive (false);
			} else if (System.DateTime.Now.Month > Gls.GetInt (52)) {
				langOb.SetActive (true);
				levEdit.PlayerIsPlaing = false;
				langOb.GetComponent<Ruletka> ().cheking = true;
				transform.parent.gameObject.SetActive (false);
			} else if (System.DateTime.Now.Day > Gls.GetInt (53)) {
				langOb.SetActive (true);
				levEdit.PlayerIsPlaing = false;
				langOb.GetComponent<Ruletka> ().cheking = true;
				transform.parent.gameObject.SetActive (false);
			} else {	
				LMark.SetActive (true);
			}
		}

		if (TypeOFButton == buttonType.goToMapButton) {
			LMark.SetActive (true);
			// Value 0 marks the game finished; a positive value hides the parent and a negative
			// one the grandparent, so the sign picks which menu level closes.
			if (LevelToLoad == 0) {
				levEdit.gameFinished = true;
			}
			if (LevelToLoad > 0){
				transform.parent.gameObject.SetActive(false);
			}
			if (LevelToLoad < 0){
				transform.parent.parent.gameObject.SetActive(false);
			}
		}

		if (TypeOFButton == buttonType.ExitButton) {
			// A positive value quits the application; otherwise the click toggles LMark and langOb
			// the same way Escape does in Update.
			if (LevelToLoad > 0){
			Application.Quit ();
			ac.DisInicilisationInMyGame ();
			} else {
				esc = !LMark.activeInHierarchy;
				LMark.SetActive(esc);
				langOb.SetActive (!esc);
			}
		}

		if (TypeOFButton == buttonType.optionsButton) {
			// A maxLevel above 0 leads to langOb; a maxLevel of 0 leads to LMark.
			if (levEdit.maxLevel>0){
				langOb.SetActive(true);
			} else {
				LMark.SetActive (true);
			}
			transform.parent.gameObject.SetActive(false);
		}

		if (TypeOFButton == buttonType.goToLabButton) {
			LMark.SetActive (true);
			if (LevelToLoad == 0) {
				levEdit.gameFinished = true;
			}
		}

		if (TypeOFButton == buttonType.StartGameButton) {
				levEdit.modchanged = String.Empty;
				// searchLevelTL resumes at maxLevel, but from 29 up it uses one below: maxLevel 12
				// gives 12, and maxLevel 29 gives 28.
				if (searchLevelTL) {
						if (levEdit.maxLevel < 29) {
								levEdit.CurrentLevel = levEdit.maxLevel;
						} else {
								levEdit.CurrentLevel = levEdit.maxLevel - 1;
						}
				} else {
						levEdit.CurrentLevel = LevelToLoad;
				}
				LMark.SetActive (true);
		}

		if (TypeOFButton == buttonType.new_Game) {
			langOb.SetActive(true);
			LMark.SetActive(false);
		}

		if (TypeOFButton == buttonType.newSaveSlot) {
			// Selects slot LevelToLoad and resets it, then shows LMark and calls EmtyCheking on
			// its SaveSlots.
			Gls.ChangeDataPath (LevelToLoad);
			Gls.ResetSave ();
			LMark.SetActive (true);
			LMark.GetComponent<SaveSlots>().EmtyCheking();
			transform.parent.gameObject.SetActive (false);
		}
	}

	void OnMouseUp()
	{
		if (TypeOFButton == buttonType.selectLanguae) {
				GmSounds.StButPlay (0, 1);
				// The action runs only if the pointer is released within 4.2 world units
				// horizontally of the button, so dragging away cancels it; the sound plays either
				// way.
				if (Mathf.Abs (Camera.main.ScreenToWorldPoint (Input.mousePosition).x - transform.position.x) < 4.2f) {
						if (levEdit.maxLevel > 0) {
								langOb.SetActive (true);
						} else {
								LMark.SetActive (true);
						}
						// Hides the grandparent menu, then calls LanguageChanging on the level
						// editor.
						transform.parent.parent.gameObject.SetActive (false);
						levEdit.LanguageChanging ();
				}
		}
	}

}
