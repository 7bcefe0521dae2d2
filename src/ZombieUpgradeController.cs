/*
 * Drives an upgrade screen for the selected unit, ExperimentalUnitNumber. Start reads the save
 * through GlobalSave, zeroes OpneCosts entries whose save flag is set, loads upgrLevels from a
 * save range chosen by TypeOfUpgredaer, and collects the stat pip objects from the children of
 * marks. Update then shows the lock, the coin and crystal totals, the level and four stat values
 * computed from the unit prefab's components, and lights pips to match currentCharacteristic.
 * Types 2 and 148 use ZombieBehaviour stats; other types use Expl, Poison and
 * CharacteristicChanger.
 */
using UnityEngine;

public class ZombieUpgradeController : MonoBehaviour {
	public int coins;
	public int cristals;
	/// <summary>
	/// Index of the selected unit into OpneCosts, upgrLevels, Infs, unitMarks and UpgrPrefabs, so
	/// it must be within each of them.
	/// </summary>
	public int ExperimentalUnitNumber;
	public int ModeTypeUpgr;
	public Sprite[] unitMarks;
	public int[] OpneCosts;
	public GameObject BlockObject;
	public SpriteRenderer unitMarkObgect;
	public TextMesh[] ScoresMesh;
	public int[] currentCharacteristic;
	/// <summary>
	/// Baseline characteristic levels, four per unit. Entry unit*4+k is subtracted from
	/// currentCharacteristic[k], so only levels above the baseline add to a stat.
	/// </summary>
	public int[] stCurCh;
	public int[] upgrLevels;
	public int[] upgrCosts;
	public string[] achCID;
	public string[] achCID2;
	public TextMesh[] UpgrCharMeshs;
	public GameObject[] UpgrPrefabs;
	public GameObject[] Infs;
	public GameObject[] marks;
	public GameObject[] HpMarks;
	public GameObject[] SpeedMarks;
	public GameObject[] DamageMarks;
	public GameObject[] AtackSpeedMarks;
	/// <summary>
	/// Selects the save layout and stat formulas; 2, 25, 148 and 171 are the values handled. In
	/// ENDLESS mode Start replaces it with ModeTypeUpgr.
	/// </summary>
	public int TypeOfUpgredaer = 2;
	private LevelsEditor lev;
	private GlobalSave GlSv;

	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		GlSv = GameObject.FindGameObjectWithTag ("GlobalSave").GetComponent<GlobalSave> ();
		lev = GameObject.FindGameObjectWithTag ("levelEditor").GetComponent<LevelsEditor> ();
		if (lev.modchanged == "ENDLESS") { 
			TypeOfUpgredaer = ModeTypeUpgr;
		}
		// The data must be read before the GetInt calls below.
		GlSv.ReadData ();
		if (TypeOfUpgredaer == 2 || TypeOfUpgredaer == 148) {
			// From index 2, a positive save entry i+20 sets cost i to 0, which hides BlockObject
			// in Update; for example, i=3 checks entry 23.
			for (int i=2; i<OpneCosts.Length; i++) {
				if (GlSv.GetInt (i + 20) > 0) {
					OpneCosts [i] = 0;
				}
			}
		}
		if (TypeOfUpgredaer == 25 || TypeOfUpgredaer == 171) {
			// Here the offset is 44 and the scan starts at 1, so i=1 checks entry 45.
			for (int i=1; i<OpneCosts.Length; i++) {
				if (GlSv.GetInt (i + 20 + 24) > 0) {
					OpneCosts [i] = 0;
				}
			}
		}
		// Each type reads five consecutive save entries into upgrLevels[0..4]: 58–62, 63–67,
		// 195–199 or 200–204.
		if (TypeOfUpgredaer == 2) {
			for (int i=58; i<63; i++) {
				upgrLevels [i - 58] = GlSv.GetInt (i);
			}
		}
		if (TypeOfUpgredaer == 25) {
			for (int i=63; i<68; i++) {
				upgrLevels [i - 63] = GlSv.GetInt (i);
			}
		}
		if (TypeOfUpgredaer == 148) {
			for (int i=195; i<200; i++) {
				upgrLevels [i - 195] = GlSv.GetInt (i);
			}
		}
		if (TypeOfUpgredaer == 171) {
			for (int i=200; i<205; i++) {
				upgrLevels [i - 200] = GlSv.GetInt (i);
			}
		}
		// Pip k of each stat is child k of marks[0] to marks[3]; all four pip arrays must be at
		// least as long as HpMarks.
		for (int i=0; i<HpMarks.Length; i++) {
			HpMarks [i] = marks [0].transform.GetChild (i).gameObject;
			SpeedMarks [i] = marks [1].transform.GetChild (i).gameObject;
			DamageMarks [i] = marks [2].transform.GetChild (i).gameObject;
			AtackSpeedMarks [i] = marks [3].transform.GetChild (i).gameObject;
		}
	}
	// Update is called once per frame
	void Update () {
		// Any positive cost keeps the lock shown.
		if (OpneCosts [ExperimentalUnitNumber] > 0) {
			BlockObject.SetActive (true);
		} else {
			BlockObject.SetActive (false);
		}
		// ENDLESS mode takes coins from save entry 170 and other modes from entry 1; crystals
		// always come from entry 50. int.Parse needs each of these to hold integer text.
		if (lev.modchanged == "ENDLESS") {
			coins = int.Parse (GlSv.whatToSave [170]);
		} else {
			coins = int.Parse (GlSv.whatToSave [1]);
		}
		cristals = int.Parse (GlSv.whatToSave [50]);
		// From 1000 up, the total is cut to whole hundreds and shown in thousands: 12345 gives 123
		// hundreds, 12.3, shown as 12.3k.
		if (coins >= 1000) {
			ScoresMesh [0].text = (Mathf.Floor (coins / 100f) * 100 / 1000).ToString () + "k";
		} else {
			ScoresMesh [0].text = coins.ToString ();
		}
		ScoresMesh [1].text = cristals.ToString ();
		// The displayed level is one below the stored upgrade level.
		if (ScoresMesh [2].GetComponent<LanguageController> ().LangChanged == "Rus") {
			ScoresMesh [2].text = "УРОВЕНЬ " + (upgrLevels [ExperimentalUnitNumber]- 1).ToString ();
		} else {
			ScoresMesh [2].text = "LEVEL " + (upgrLevels [ExperimentalUnitNumber]-1).ToString ();
		}

		if (TypeOfUpgredaer == 2 || TypeOfUpgredaer == 148) {
			// Each stat is coefficient × (current level − unit baseline), truncated to one
			// decimal, plus the prefab's base value. For example, 0.25 × (5 − 2) = 0.75, which ×10
			// is 7.5, cut to 7, giving 0.7 + base.
			float damage =
				(int)(UpgrPrefabs [ExperimentalUnitNumber].GetComponent<ZombieBehaviour> ().progresKoeficents [1] * (currentCharacteristic [2] - stCurCh [ExperimentalUnitNumber * 4 + 2]) * 10) / 10f
				+ UpgrPrefabs [ExperimentalUnitNumber].GetComponent<ZombieBehaviour> ().Yron;
			if (UpgrPrefabs [ExperimentalUnitNumber].GetComponent<ZombieBehaviour> ().BotTalants == ZombieBehaviour.botSposobnost.kamikadze && lev.modchanged == "ENDLESS") {
				// Kamikaze units in ENDLESS mode show 7% of the damage, floored, then ×10: 150
				// gives 10.5, floored to 10, shown as 100.
				damage = Mathf.Floor (0.07f * damage) * 10;
			}
			UpgrCharMeshs [0].text =
			((int)(UpgrPrefabs [ExperimentalUnitNumber].GetComponent<ZombieBehaviour> ().progresKoeficents [0] * (currentCharacteristic [0] - stCurCh [ExperimentalUnitNumber * 4]) * 10) / 10f
			 + UpgrPrefabs [ExperimentalUnitNumber].GetComponent<ZombieBehaviour> ().MyHP).ToString ();
			UpgrCharMeshs [1].text =
			((int)(UpgrPrefabs [ExperimentalUnitNumber].GetComponent<ZombieBehaviour> ().progresKoeficents [2] * (currentCharacteristic [1] - stCurCh [ExperimentalUnitNumber * 4 + 1]) * 10) / 10f
			 + UpgrPrefabs [ExperimentalUnitNumber].GetComponent<ZombieBehaviour> ().Speed).ToString ();
			UpgrCharMeshs [2].text =
			damage.ToString ();
			UpgrCharMeshs [3].text =
			((int)(UpgrPrefabs [ExperimentalUnitNumber].GetComponent<ZombieBehaviour> ().progresKoeficents [3] * (currentCharacteristic [3] - stCurCh [ExperimentalUnitNumber * 4 + 3]) * 10) / 10f
			 + UpgrPrefabs [ExperimentalUnitNumber].GetComponent<ZombieBehaviour> ().atacSpeed).ToString ();

		} else {
			// Other types use fixed per-unit layouts. A dash marks a stat the unit does not show,
			// and baselines come from fixed stCurCh indices.
			if (ExperimentalUnitNumber == 0) { 
				UpgrCharMeshs [0].text = "-";
				UpgrCharMeshs [1].text =
			((int)(UpgrPrefabs [0].GetComponent<Expl> ().upgrKoefs [0] * (currentCharacteristic [1] - stCurCh [1]) * 10) / 10f
				 + UpgrPrefabs [0].transform.localScale.x).ToString ();
				UpgrCharMeshs [2].text =
			((int)(UpgrPrefabs [0].GetComponent<Expl> ().upgrKoefs [1] * (currentCharacteristic [2] - stCurCh [2]) * 10) / 10f
				 + UpgrPrefabs [0].GetComponent<Expl> ().ExplYron).ToString ();
				UpgrCharMeshs [3].text = "-";
			}
			if (ExperimentalUnitNumber == 1) {
				// Units 1 and 3 scale with their own Expl coefficients but take their base values
				// from the Poison component on UpgrPrefabs[5].
				UpgrCharMeshs [0].text =
			((int)(UpgrPrefabs [1].GetComponent<Expl> ().upgrKoefs [3] * (currentCharacteristic [0] - stCurCh [4]) * 10) / 10f
				 + UpgrPrefabs [5].GetComponent<Poison> ().poisoinDuration).ToString ();
				UpgrCharMeshs [1].text =
			((int)(UpgrPrefabs [1].GetComponent<Expl> ().upgrKoefs [0] * (currentCharacteristic [1] - stCurCh [5]) * 10) / 10f
				 + UpgrPrefabs [1].transform.localScale.x).ToString ();
				UpgrCharMeshs [2].text =
			((int)(UpgrPrefabs [1].GetComponent<Expl> ().upgrKoefs [1] * (currentCharacteristic [2] - stCurCh [6]) * 10) / 10f
				 + UpgrPrefabs [5].GetComponent<Poison> ().PoisonDamage).ToString ();
				UpgrCharMeshs [3].text =
			((int)(UpgrPrefabs [1].GetComponent<Expl> ().upgrKoefs [2] * (currentCharacteristic [3] - stCurCh [7]) * 10) / 10f
				 + UpgrPrefabs [5].GetComponent<Poison> ().PoisSpeed).ToString ();
			}
			if (ExperimentalUnitNumber == 2) { 
				UpgrCharMeshs [0].text =
			((int)(UpgrPrefabs [2].GetComponent<CharacteristicChanger> ().UC [0] * (currentCharacteristic [0] - stCurCh [8]) * 10) / 10f
				 + UpgrPrefabs [2].GetComponent<CharacteristicChanger> ().ChangerDuration).ToString ();
				UpgrCharMeshs [1].text = "-";
				// The summed value is shown as a percentage, so 0.5 shows 50%.
				UpgrCharMeshs [2].text = ((((int)(UpgrPrefabs [2].GetComponent<CharacteristicChanger> ().UC [1] * (currentCharacteristic [2] - stCurCh [10]) * 10) / 10f
				+ UpgrPrefabs [2].GetComponent<CharacteristicChanger> ().ChangeRange) * 100).ToString () + "%");
				UpgrCharMeshs [3].text = "-";
			}
			if (ExperimentalUnitNumber == 3) { 
				UpgrCharMeshs [0].text =
			((int)(UpgrPrefabs [3].GetComponent<Expl> ().upgrKoefs [3] * (currentCharacteristic [0] - stCurCh [12]) * 10) / 10f
				 + UpgrPrefabs [5].GetComponent<Poison> ().poisoinDuration).ToString ();
				UpgrCharMeshs [1].text =
			((int)(UpgrPrefabs [3].GetComponent<Expl> ().upgrKoefs [0] * (currentCharacteristic [1] - stCurCh [13]) * 10) / 10f
				 + UpgrPrefabs [3].transform.localScale.x).ToString ();
				UpgrCharMeshs [2].text =
			((int)(UpgrPrefabs [3].GetComponent<Expl> ().upgrKoefs [1] * (currentCharacteristic [2] - stCurCh [14]) * 10) / 10f
				 + UpgrPrefabs [5].GetComponent<Poison> ().PoisonDamage).ToString ();
				UpgrCharMeshs [3].text =
			((int)(UpgrPrefabs [3].GetComponent<Expl> ().upgrKoefs [2] * (currentCharacteristic [3] - stCurCh [15]) * 10) / 10f
				 + UpgrPrefabs [5].GetComponent<Poison> ().PoisSpeed).ToString ();
			}
			if (ExperimentalUnitNumber == 4) { 
				UpgrCharMeshs [0].text =
			((int)(UpgrPrefabs [4].GetComponent<CharacteristicChanger> ().UC [0] * (currentCharacteristic [0] - stCurCh [16]) * 10) / 10f
				 + UpgrPrefabs [4].GetComponent<CharacteristicChanger> ().ChangerDuration).ToString ();
				UpgrCharMeshs [1].text = "-";
				UpgrCharMeshs [2].text =
			(((int)(UpgrPrefabs [4].GetComponent<CharacteristicChanger> ().UC [1] * (currentCharacteristic [2] - stCurCh [18]) * 10) / 10f
			 + UpgrPrefabs [4].GetComponent<CharacteristicChanger> ().ChangeRange) * 100).ToString () + "%";
				UpgrCharMeshs [3].text = "-";
			}
		}

		// Hides every info panel except the selected one, then shows that one.
		for (int i = 0; i < ExperimentalUnitNumber; i++) {
			Infs [i].SetActive (false);
		}
		for (int i = ExperimentalUnitNumber + 1; i < Infs.Length; i++) {
			Infs [i].SetActive (false);
		}
		Infs [ExperimentalUnitNumber].SetActive (true);
	
		// The first currentCharacteristic[k] pips of each stat are shown and the rest hidden, so a
		// value of 3 lights pips 0–2. The value must not exceed the pip count.
		for (int i = 0; i < currentCharacteristic[0]; i++) {
			HpMarks [i].SetActive (true);
		
		}
		for (int i = currentCharacteristic[0]; i < HpMarks.Length; i++) {
			HpMarks [i].SetActive (false);
		
		}
		for (int i = 0; i < currentCharacteristic[1]; i++) {
			SpeedMarks [i].SetActive (true);

		}
		for (int i = currentCharacteristic[1]; i < SpeedMarks.Length; i++) {
			SpeedMarks [i].SetActive (false);
		
		}
		for (int i = 0; i < currentCharacteristic[2]; i++) {
			DamageMarks [i].SetActive (true);

		}
		for (int i = currentCharacteristic[2]; i < DamageMarks.Length; i++) {
			DamageMarks [i].SetActive (false);

		}
		for (int i = 0; i < currentCharacteristic[3]; i++) {
			AtackSpeedMarks [i].SetActive (true);

		}
		for (int i = currentCharacteristic[3]; i < AtackSpeedMarks.Length; i++) {
			AtackSpeedMarks [i].SetActive (false);

		}

		// unitMarks needs one sprite per unit index.
		unitMarkObgect.sprite = unitMarks [ExperimentalUnitNumber];
	}
}
