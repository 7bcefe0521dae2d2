using UnityEngine;
using System.Collections.Generic;

// ИИ сборов из зданий
// В основном только от времени зависят. Ещё имеется тригер проверки присутствия игрока около сигнализации. 

public class BuildingBehaviour : MonoBehaviour {

	public enum BuildingType
	{
		BrainCreateFactory, 
		BotAISignaler,     
	};

	public BuildingType WhatBuildingIsIt;
	public float BrainsCreateSpeed = 4f;
	public int Proizvoditelnost = 20;
	private float BrainsCreateTimer;
	private List<Transform> Targs = new List<Transform>();
	private GloabalVars myGB;
	
	void Start () {
		myGB = GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
	}

	// Update is called once per frame
	void Update () {
		if (!myGB.GameIsOver){
		// Adds Proizvoditelnost money every BrainsCreateSpeed seconds; the timer resets to 0, so
		// leftover time past the interval is lost.
		if (WhatBuildingIsIt == BuildingType.BrainCreateFactory){ // Добавляем монетки человеку

				BrainsCreateTimer += Time.deltaTime;
			
				if (BrainsCreateTimer > BrainsCreateSpeed){

					myGB.PlMoney += Proizvoditelnost;
					
					BrainsCreateTimer = 0;

				}
			}
			if (WhatBuildingIsIt == BuildingType.BotAISignaler){ // Если рядом долго много людей, наносим урон башне.

			
			for (int i = Targs.Count - 1; i >= 0; i--){
			
			if (Targs[i] == null){
				
				Targs.RemoveAt(i);
				
			}
			
		}
			
			// More than five humans start the timer; after 20 seconds of crowding the parent tower
			// loses 100 HP per second until the crowd drops to five or fewer.
			if (Targs.Count > 5){
				BrainsCreateTimer += Time.deltaTime;
				myGB.zombasedamaged = true;
			}
			else {
				BrainsCreateTimer = 0;
				
				myGB.zombasedamaged = false;
			}
			
			if (BrainsCreateTimer > 20)
				
				GetComponentInParent<TowerHP>().THP -= 100f * Time.deltaTime;
		}}
		
	}
	
	
	private void OnTriggerEnter2D (Collider2D col){
		
		if (WhatBuildingIsIt == BuildingType.BotAISignaler)
			
			if (col.transform.parent != null)
			if (col.transform.parent.gameObject.CompareTag("Human")){
			
			Targs.Add(col.transform);
			
			
			
			
		}
	}
}
