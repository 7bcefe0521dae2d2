using UnityEngine;
using System.Collections;

// ИИ способностей, что применяет игрок. И немного локального.
public class CharacteristicChanger : MonoBehaviour {

	public enum TOChanger{IarostZombarei, proklitieLudam};

	public TOChanger TypeOfChagner; // проверка на то что у нас происходит
	
	private GloabalVars GLB;
	
	private GlobalSave GlSv;

	public int SvNymber;	// Все данные на 1 скилл
	public int SvNymber2;
	
	public float[] UC;
	
	private float timer;		// таймер для расчета суммы времени способности.
	public float ChangerDuration;	// Продолжительность способности. На старте сюда прибавляются данные со всех улучшений в сумме. 
									// По истечению времени - самоуничтожаются.
	
	public float ChangeRange = 0.5f; // дистанция действия. в сумме переменная. 
	
	private int c = 1;
	
	void Start () {
		
		GLB = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>(); // обьявляем обьекты. 
		
		
		
		GlSv = GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
		
		GlSv.ReadData();
		
		
		// ModeType chooses the save slot: SvNymber2 when true, SvNymber otherwise; range upgrades
		// sit 2 slots further on.
		ChangerDuration += UC[0] * GlSv.GetInt(SvNymber * ( GLB.ModeType ? 0 : 1) + SvNymber2 * ( GLB.ModeType ? 1 : 0)); // сверяет данные и сумирует с данными умолчания (0 данные)
		ChangeRange += UC[1] * GlSv.GetInt(SvNymber * ( GLB.ModeType ? 0 : 1) + 2 + SvNymber2 * ( GLB.ModeType ? 1 : 0));		// -//-
		
		// Lifetime is scaled by SpeedOfGame, matching the blink start below.
		Destroy (transform.parent.gameObject, ChangerDuration * GLB.SpeedOfGame); // уничтожение самого себя в конце действия способности.
		
		
	}

	void OnDestroy(){
		
		if (TypeOfChagner == TOChanger.IarostZombarei){
			GLB.IiarostZombie = false;
			
		}
		
		if (TypeOfChagner == TOChanger.proklitieLudam){
			GLB.ProklHuman = false;
		}
		
	}
	
	void Update () {
		
		timer += Time.deltaTime;
		
		// Blinking starts 4 seconds before the end and runs until destroyed; c makes it start
		// once.
		if (timer + 4 > ChangerDuration * GLB.SpeedOfGame && c > 0) { StartCoroutine(miganie());
			c = 0;
		}
		
		if (TypeOfChagner == TOChanger.IarostZombarei){
			GLB.charChangeRange = ChangeRange;
			GLB.IiarostZombie = true;
			
			
		}
		
		if (TypeOfChagner == TOChanger.proklitieLudam){
			GLB.charChangeRange = ChangeRange;
			GLB.ProklHuman = true;
		}
		
	}
	
	
	private IEnumerator miganie(){
		
		GetComponent<SpriteRenderer>().enabled = false;
		
		yield return new WaitForSeconds(0.2f);
		
		GetComponent<SpriteRenderer>().enabled = true;
		
		yield return new WaitForSeconds(0.2f);
		
		StartCoroutine(miganie());
		
	}
}
