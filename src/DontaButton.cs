/*
 * Either starts a purchase, storing purchPrice on the OptionsControlller and passing SKU to the
 * tagged ShoppingController, or, when windowActivater is set, shows ErObERor and hides dobg.
 */
using UnityEngine;

public class DontaButton : MonoBehaviour {

	public string SKU;
	public GameObject ErObERor;
	public GameObject dobg;
	public int purchPrice;
	public bool windowActivater;

	private OptionsControlller opCtl;

	// Use this for initialization
	void Start () {
		if (!windowActivater) {
			opCtl = GameObject.FindGameObjectWithTag ("OptinosController").GetComponent<OptionsControlller> ();
		}
	}

	void OnMouseDown()
	{
		if (!windowActivater) {
			opCtl.donatprice = purchPrice;
			GameObject.FindGameObjectWithTag ("shopcontrol").GetComponent<ShoppingController>().makePurchs(SKU);
		} else {
			ErObERor.SetActive(true);
			dobg.SetActive(false);
		}
	}
}
