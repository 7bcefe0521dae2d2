/*
 * Loads the scene named in levelName asynchronously and spins child 0 by rotateSpeed degrees per
 * second until loading finishes.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour {
	
	public string levelName = string.Empty;
	
	private AsyncOperation async;
	
	public float rotateSpeed;
	
	void Start () {
		StartCoroutine("_Start");
	}
	
	IEnumerator _Start(){
		async = Application.LoadLevelAsync(levelName);
		while (!async.isDone) {
			// Forced to 1 each frame because the spin is scaled by Time.deltaTime, which is zero
			// while timeScale is 0.
			Time.timeScale = 1;
			transform.GetChild(0).Rotate (new Vector3 (0, 0, rotateSpeed) * Time.deltaTime);
			yield return null;
		}
		yield return async;
	}
}
