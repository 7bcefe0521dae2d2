/*
 * With lm2 set, Start activates lm if a levelEditor-tagged object exists and lm2 otherwise.
 * Without lm2, Update plays the audio once after 3 seconds. After 35 seconds it moves on to lm if
 * savedGames1.gd exists, or else swaps child 0 for child 1.
 */
using UnityEngine;
using System.IO;

public class StartScene : MonoBehaviour {

	private int c = 1;
	public GameObject lm;
	public GameObject lm2;
	public float timer;
	void Start () {
		if (lm2 != null)
	{
		if(GameObject.FindGameObjectWithTag("levelEditor")!=null)
		{
			lm.SetActive(true);
		}
		else
		{
			lm2.SetActive(true);
		}

	}
	}
	
	void Update () 
	{
		if(lm2 == null)
		{
			if(c>0&&timer>3)
			{
				GetComponent<AudioSource>().Play();
				c=0;
			}
			// The timer stops advancing past 35, so this check repeats every frame.
			if(timer>35)
			{
				if(File.Exists(Application.persistentDataPath + "/savedGames1.gd")==true)
					loadNextScene();
				else
				{
					transform.GetChild(0).gameObject.SetActive(false);
					transform.GetChild(1).gameObject.SetActive(true);
					
				}
			}
			else
				timer+=Time.deltaTime;
		}
	}
	public void loadNextScene()
	{
		if(lm2 == null)
		{
		lm.SetActive(true);
		gameObject.SetActive(false);
		}
	}
}
