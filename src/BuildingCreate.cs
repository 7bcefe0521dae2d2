using UnityEngine;

public class BuildingCreate : MonoBehaviour {

	public GameObject BuildingToCreate;
	public int[] InfAboutBuildings;
	/*
	  int[0] Кол-во необходимого опыта
	  int[1] Уровень
	  int[2] Доп. ресурс здания(адренал,разработки)
	  int[* (0 -> бесконечность)] * номер ресурса 
	  */
	public TextMesh[] InfMeshs;
	public AudioClip[] BCSound;//0 - Sound if enought coins, else 1 - no sound
	private TutorialController TutCtrl;
	private GameSounds GmSounds;
	private GloabalVars GlobVar;

	public GameObject ErObg;//No enougt mony mesh
	public Transform ErSpP;
	private GameObject er;
	private Vector3 sSc;//Стартовый скейл
	private float n = 1;//Порядковый номер рассчёта (Двойной рассчёт стоимости на рост сложности игры)
	private int m_r = 1;
	// Use this for initialization
	void Start () {
		TutCtrl = GameObject.FindGameObjectWithTag ("TutorialController").GetComponent<TutorialController> ();
		GlobVar = GameObject.FindGameObjectWithTag ("GlobalVars").GetComponent<GloabalVars> ();
		GmSounds = GameObject.FindGameObjectWithTag ("SoundsInGame").GetComponent<GameSounds> ();
		sSc = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		if (er != null) {
						if (er.GetComponent<TextMesh> ().color.a > 0) {
				er.GetComponent<TextMesh> ().color -= new Color (0, 0, 0, 0.01f);
						}
				}
		if (InfAboutBuildings [0] >= 1000) {
						// Rounds down to hundreds before showing thousands: 1650 shows as "1.6k".
						InfMeshs [0].text = (Mathf.Floor(InfAboutBuildings [0] / 100f) * 100f / 1000f).ToString () + "k";
		} else {
			InfMeshs [0].text = InfAboutBuildings [0].ToString ();
		}
		if (InfMeshs [0].GetComponent<LanguageController> ().LangChanged == "Eng") {
				InfMeshs [1].text = "LEVEL " + InfAboutBuildings [1].ToString ();
		} else {
				InfMeshs [1].text = "УРОВЕНЬ " + InfAboutBuildings [1].ToString ();
		}
		for (int i = 2; i < InfMeshs.Length; i++) {
			InfMeshs [i].text = InfAboutBuildings [i].ToString ();
		}
		/* Делаем видимую информацию о здании, только после обучения
		   */
		if (GlobVar.TutorialIsOver) {
			InfMeshs[0].transform.parent.gameObject.SetActive(true);
			BuildingToCreate.gameObject.SetActive(true);
			BuildingToCreate.GetComponent<BuildingBehaviour>().Proizvoditelnost = InfAboutBuildings[2];
			// Outside ENDLESS mode, the first frame after the tutorial resets the cost to 100 just
			// once, guarded by m_r.
			if(GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>().modchanged != "ENDLESS"){
			if(m_r > 0)
				{
			     InfAboutBuildings[0] = 100;
					m_r = 0;
				}
			}
		}
		if (transform.localScale.x > sSc.x) {
						// Shrinks back at one unit per second divided by game speed after a click
						// enlarged it.
						transform.localScale -= new Vector3 (1, 1, 1) * (Time.deltaTime / GlobVar.SpeedOfGame);
				}
		/* Уменьшаем размер здания до изначального
		 * */
	}
	
	void MyMouseDown(){
		if(!GlobVar.TutorialIsOver){
			TutCtrl.PodskazkaNumber ++;//Прибавляем индификатор туториала
		}
		InfMeshs [0].transform.parent.gameObject.SetActive (true);//Делаем информацию видимой
		transform.localScale = sSc + new Vector3(0.3f, 0.3f, 0.3f);//Увеличиваем размер здания, для декоративности
		// A purchase spends the current cost, then the next cost is 100 * 1.6^k rounded down to
		// tens: 160, then 250, then 400.
		if (GlobVar.PlExperience >= InfAboutBuildings [0]) {
			GmSounds.PlaySound(BCSound[0], 1f);
			GlobVar.PlExperience -= InfAboutBuildings[0];
			n *= 1.6f;
			InfAboutBuildings [0] = Mathf.RoundToInt(Mathf.Floor(100 * n / 10) * 10);
						// Level and output rise only when the building is already active; the
						// first purchase just builds it.
						if (BuildingToCreate.activeInHierarchy) {//Если здание уже построено, то..
								if (!GlobVar.brainsFactoryUpgraded) {
										GlobVar.brainsFactoryUpgraded = true;
								}
								InfAboutBuildings [1]++;//Прибавляем уровень построения
								InfAboutBuildings [2] += 10;//Улучшаем параметры здания
						}
		} else {
			if (er != null) {
				Destroy(er);//Деструктим старое сообщение о стоимости
			}
			// Only one cost warning is on screen at a time, and it fades in Update before being
			// destroyed after 3 seconds.
			er = Instantiate(ErObg, ErSpP.position,ErSpP.rotation) as GameObject;//Создаём новое собщение о стоимости
			er.transform.parent = transform.parent.parent;
			GmSounds.PlaySound(BCSound[1], 1f);
			Destroy(er, 3f);
		}
		BuildingToCreate.gameObject.SetActive (true);
		BuildingToCreate.GetComponent<BuildingBehaviour> ().Proizvoditelnost = InfAboutBuildings [2];
	/* Трудно объяснить :D, Если не помните, то просто просматривайте пример как повышенного уровня(n = 1.6f ^ level)
	 * и так же посмотрите первичность этапа обучения!
	 */
	}
	/// <summary>
	/// Restores the cost for a given level with the same formula as a purchase; the level shown is
	/// level + 1 and output is inf + 50.
	/// </summary>
	public void Recount(int level, int inf){
		n = Mathf.Pow (1.6f, level);
		InfAboutBuildings [0] = Mathf.RoundToInt(Mathf.Floor(100 * n / 10) * 10);
		InfAboutBuildings [1] = level+1;
		InfAboutBuildings [2] = inf+50;
	}
}
