/*
 * A clickable object that, when butisActive, opens URLToLoad if it is non-empty, shows actobg and
 * hides deactobg. With rechangengs it then swaps the two references so the next click reverses the
 * switch, and steps through myrechnames. With escapeen, Escape shows and hides the same objects
 * but does not swap them.
 */
using UnityEngine;

public class AboutWimActivator : MonoBehaviour {

	public GameObject actobg;
	public GameObject deactobg;
	public string URLToLoad;
	public TextMesh[] myrechnames;
	public bool rechangengs;
	public  bool escapeen;
	public bool butisActive = true;
	private GameObject tmob;
	private int rnum = 1;

	// Update is called once per frame
	void Update () {
		if (escapeen && Input.GetKeyDown(KeyCode.Escape))
		{
			if (actobg != null)
			{
				actobg.SetActive(true);
			}
			if (deactobg != null)
			{
				deactobg.SetActive(false);
			}
		}
	}

	void OnMouseDown()
	{
		if (butisActive) {
				if(URLToLoad.Length > 0){
						Application.OpenURL(URLToLoad);
				}
				if (actobg != null) {
						actobg.SetActive (true);
				}
				if (deactobg != null) {
						deactobg.SetActive (false);
				}
				if (rechangengs == true) {
						tmob = actobg;
						actobg = deactobg;
						deactobg = tmob;
						myrechnames [rnum].gameObject.SetActive (true);
						// rnum starts at 1. With two names, the first click shows [1] and hides
						// [0], and the next shows [0] and hides [1], alternating from then on.
						myrechnames [Mathf.Abs (rnum - 1)].gameObject.SetActive (false);
						if (rnum < myrechnames.Length - 1) {
								rnum++;
						} else {
								rnum = 0;
						}
				}
		}
	}
}
