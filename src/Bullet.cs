using UnityEngine;


// ИИ полетов снарядов. 
// простой у него ИИ. летит вперед. только у ракетницы и самострелов отличия, а так везде одно и тоже.
public class Bullet : MonoBehaviour {

	public float force; 					// скорость полета (х)
	private float flDist;
	public float BulYron;					// урон
	private GameObject[] targs;
	
	public int BuletBotType;				// проверка на то, кто уже создал снаряд. (Для урона высчитыватся). Пример: если создал зомби, то летит от игрока, и напротив.
	public Transform myTargToSleghka;		// Цель.
	private int dir = -1;					// текущее направление. Для самострелов и ракет.
	public bool isArrow = false;			// проверка на самострелы
	public bool isrocket = false;			// проверка на ракетницу
	public GameObject expl;					// объект попадания
	public bool createExpl = false;			// проверка для пуль. Если взрывают.
	private float stp;						// начальная х координата. Для самострела он ожного типа, для ракетницы совершенно иная.
	public bool noDestroy = false;			// При любом случае не уничтожет объект. Для аоое.
	public float fltm;						// используется в ракетнице для замедления.
	
	public GameObject poisonObgect = null;	// Для отравляющих снарядов. И так ясно думаю.
	public bool IsPoisoning = false;		// проверка для отравления.
	public bool autoTargSurch = false;		// самонаведение / для аоое
	
	void Awake () {
		if (isArrow){
		if (transform.localEulerAngles.z == 135)
				dir =1;
			stp = transform.position.x;
	}
}
	// Update is called once per frame
	void Update () {
		
		
		// Plain bullets die when their target is gone; arrows and rockets fly on without one.
		if (myTargToSleghka == null && !noDestroy &&!isrocket && !isArrow)
			{Destroy(gameObject);}
		
		
		if (isrocket){
			// Rockets turn down at a rate of force/fltm while their angle is outside 55..100
			// degrees, so a smaller fltm gives a steeper arc.
			if (transform.localEulerAngles.z < 55 || transform.localEulerAngles.z > 100)
			
			transform.Rotate(new Vector3(0,0,- force / fltm * Time.deltaTime));
			
			
			
			transform.Translate(new Vector3(force * Time.deltaTime, 0, 0));
			
			
			if (transform.position.y < -1.5f){
				GameObject explo;
				explo = Instantiate(expl, transform.FindChild("ExplPos").position, transform.FindChild("ExplPos").rotation) as GameObject;
				// Rocket explosion damage is 200 plus 10 per level: level 7 gives 270.
				explo.GetComponent<Expl>().ExplYron = 200 + 10 * GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>().CurrentLevel;
				
				Destroy (this.gameObject);
				
			}
			
			
		}
		else if (isArrow){
			
			
			float divs = 8;
			
			if (myTargToSleghka != null){
			// Arrows curve less the farther the target is from the launch x: 2 units away gives
			// divs 18; with no target divs is 8.
			divs = 20- Mathf.Abs(myTargToSleghka.position.x - stp);}
			
			
			transform.Rotate(new Vector3(0,0, (dir * force)*divs) * Time.deltaTime);
			
			transform.Translate(new Vector2(force * Time.deltaTime, 0));
			
			// The ground line gets a random 0..3 offset below gst each frame, so arrows land at
			// scattered heights.
			if (transform.position.y < (GameObject.FindGameObjectWithTag("gst").transform.position.y - Random.Range(0f, 3f))){
				
				Destroy (this.gameObject);
				
				
				GameObject explo;
				explo = Instantiate(expl, transform.FindChild("ExplPos").position, transform.FindChild("ExplPos").rotation) as GameObject;
				explo.GetComponent<Expl>().ExplYron = BulYron;
			}
			
		}
		else	transform.Translate(new Vector2(force * Time.deltaTime, 0));
		
		
		
		
		
		if (myTargToSleghka != null)
			if (isArrow == false){
			// для ботов
			if (myTargToSleghka.FindChild("BATZ") != null)
			if (BuletBotType != myTargToSleghka.GetComponentInParent<ZombieBehaviour>().botType)	{
					
					
				// Type 1 bullets hit once the target is at or ahead of them in +x; other types
				// when it lies in -x.
				if (BuletBotType == 1){
						
						if(myTargToSleghka.FindChild("BATZ").position.x > transform.position.x)	{
							
							
							if (IsPoisoning)
								if(myTargToSleghka.GetComponentInChildren<Poison>() == null)
								{
							
							GameObject obgBat;
							obgBat = Instantiate(poisonObgect, transform.position, transform.rotation) as GameObject;
							
							// Poison attaches to the target's first grandchild and is added only
							// if none is already present.
							obgBat.transform.parent = myTargToSleghka.transform.GetChild(0).GetChild(0);
							obgBat.transform.localPosition = new Vector3(0,0,-3);
								
								}
						
							if (createExpl == true){
							if (noDestroy == false)
								Destroy(this.gameObject);
							Instantiate(expl, transform.FindChild("ExplPos").position, transform.FindChild("ExplPos").rotation);}
						else{
							myTargToSleghka.GetComponent<ZombieBehaviour>().MyHP-=BulYron;
							
							Destroy(gameObject);
						}
							
						}
						
					}
				

					else
							
						if(myTargToSleghka.FindChild("BATZ").position.x < transform.position.x)
					{
							if (IsPoisoning)
								if(myTargToSleghka.GetComponentInChildren<Poison>() == null)
								{
							
							GameObject obgBat;
							obgBat = Instantiate(poisonObgect, transform.position, transform.rotation) as GameObject;
							
							obgBat.transform.parent = myTargToSleghka.transform.GetChild(0).GetChild(0);
							obgBat.transform.localPosition = new Vector3(0,0,-3);
								
								}
						
						if (createExpl == true){
							if (noDestroy == false)
								Destroy(this.gameObject);
							Instantiate(expl, transform.FindChild("ExplPos").position, transform.FindChild("ExplPos").rotation);}
						
						else{
						
							Destroy(gameObject);
							myTargToSleghka.GetComponent<ZombieBehaviour>().MyHP-=BulYron;}
						
					}
					
					
					
				
				
				
				
			}
			// для строений
			if (myTargToSleghka.name == "BATZZamok")
				
				if (BuletBotType != myTargToSleghka.GetComponentInParent<TowerHP>().TowerType){
				
				if (BuletBotType == 1){
						
						if(myTargToSleghka.position.x >= transform.position.x)
					{
						
						if (createExpl == true){
							Instantiate(expl, transform.FindChild("ExplPos").position, transform.FindChild("ExplPos").rotation);
							Destroy(gameObject);}
						
						else{
							myTargToSleghka.GetComponentInParent<TowerHP>().THP-=BulYron;
							Destroy(gameObject);
						}
							
						}
						
					}
				

					else
							
						if(myTargToSleghka.position.x <= transform.position.x) {
							
							if (createExpl == true){
							Instantiate(expl, transform.FindChild("ExplPos").position, transform.FindChild("ExplPos").rotation);
							Destroy(gameObject);}
						
						else{
							myTargToSleghka.GetComponentInParent<TowerHP>().THP-=BulYron;
						
						Destroy(gameObject);}
						
					}
				
				
			}
			
			}
		
		
	}
	
	// Взрыв при столкновении с ботом или строением, если включен autoTargSurch.
	void OnTriggerEnter2D(Collider2D gm){
		
		
		
		if (autoTargSurch){
		
		if (gm.CompareTag("BATZ"))
			if (gm.GetComponentInParent<ZombieBehaviour>().botType == 1){
				Instantiate(expl, transform.FindChild("ExplPos").position, transform.FindChild("ExplPos").rotation);
		}
		

		
		if (gm.CompareTag("BATZZamok"))
			if (gm.GetComponentInParent<TowerHP>().TowerType == 1){
				Instantiate(expl, transform.FindChild("ExplPos").position, transform.FindChild("ExplPos").rotation);
			
			Destroy(gameObject);
		}
	}
		
	}
}
