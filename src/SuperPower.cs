/*
 * A power button paid for with player experience. A click of the cancel type closes its panel. A
 * click with enough experience spends it and spawns or activates the power. A click without enough
 * experience shows a short-lived error text. Each purchase raises the price by 70 percent, marks
 * the SuperPowerEnabler not ready and hides its panel; for superCherep it also starts the
 * enabler's cooldown. Update keeps the price label current and fades the error text.
 */
using UnityEngine;

public class SuperPower : MonoBehaviour {

	public enum typeOfPower{
		kislota,
		superCherep,
		cancel
	}

	public GameObject powerToCreate;
	public GameObject ErrorText;
	public Transform powerSpPoint;
	public Transform ErrorSpPoint;	
	public SpriteRenderer PowerSpriteRender;
	public Sprite changedSprite;
	public SuperPowerEnabler SPController;
	public TextMesh moneyObg;
	public bool enableTableType;
	public SuperPower.typeOfPower SuperPowerType;
	public int regExp;
	public AudioClip[] SupPowerSound;
	private GameObject er;
	private GameObject obg;
	GloabalVars GlobalVar;
	GameSounds GmSounds;
	private TutorialController TuCtrl;
	private float emtyPos;
	private float c;

	void Start () {
		GlobalVar = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent <GloabalVars>();
		GmSounds = GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
		TuCtrl = GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>();
	}

	void MyMouseDown(){
		if(!GlobalVar.TutorialIsOver){
			TuCtrl.PodskazkaNumber++;
		}
		if (SuperPowerType == typeOfPower.cancel) {
			transform.parent.gameObject.SetActive(false);
			GmSounds.PlaySound(SupPowerSound[0], 1.0f);
		}
		else if(GlobalVar.PlExperience >= regExp){
			GmSounds.PlaySound(SupPowerSound[0], 1.0f);
			GlobalVar.PlExperience -= regExp;
			// The price grows by 70 percent, rounded: 100 becomes 170, then 170 + 119 = 289.
			regExp += Mathf.RoundToInt(0.7f * regExp);			

			if (SuperPowerType == typeOfPower.superCherep) {
				if(enableTableType){
					c = 0;
					// Finds a free slot by stepping c down by 2 whenever a child already sits at x
					// == c, and checking every child again from the first after each step.
					for(int i=0; i < powerSpPoint.childCount; i++){
						if(powerSpPoint.GetChild(i).localPosition.x == c){
							c -= 2;
							i = -1;
						}
					}
					// With children at x 0 and -2, c ends at -4, and the new power goes into that
					// slot.
					emtyPos = c;
				}
				
				obg = Instantiate(powerToCreate, powerSpPoint.position, powerSpPoint.rotation) as GameObject;				
				obg.transform.parent = powerSpPoint;
				if(enableTableType){
					obg.transform.localPosition = new Vector3(emtyPos, 0, 0);
				}
				// Only superCherep starts the enabler's cooldown; kislota just enables
				// powerToCreate.
				SPController.startCountKD = true;
			}
			if (SuperPowerType == typeOfPower.kislota) {
				powerToCreate.SetActive(true);
			}

			SPController.PowerIsReady = false;
			PowerSpriteRender.sprite = changedSprite;
			SPController.SupPowerObect.SetActive(false);
		}
		else{
			GmSounds.PlaySound(SupPowerSound[1], 1.0f);
			if(er != null){
				GameObject.Destroy(er);}
			er = Instantiate(ErrorText, ErrorSpPoint.position, ErrorSpPoint.rotation) as GameObject;
			// The error text is parented two levels up, so hiding this button's parent panel does
			// not hide it.
			er.transform.parent = transform.parent.parent;
			GameObject.Destroy(er, 3.0f);			
		}

		}
	
	void Update () {
		if(SuperPowerType != typeOfPower.cancel){
			if (regExp >= 1000) {
				// Prices of 1000 and up round down to hundreds and show as thousands: 1750 gives
				// 1700 / 1000, shown as "1.7k".
				moneyObg.text = (((Mathf.Floor(regExp / 100f) * 100) / 1000)).ToString() + "k";
			} else {
				moneyObg.text = regExp.ToString();
			}
			if (er != null) {
				if (er.GetComponent<TextMesh> ().color.a > 0) {
					// Alpha drops by 0.01 per frame, so the text fades over about 100 frames,
					// independent of the 3 second destroy timer.
					er.GetComponent<TextMesh> ().color -= new Color (0, 0, 0, 0.01f);
				}
			}
		}
	}
}
