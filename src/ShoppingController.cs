using UnityEngine;
using System.IO;

/// <summary>
/// Buys a pack through the store; a paid pack's value (OptionsControlller.donatprice, set by the
/// button just before) goes to the crystals when its SKU is one of cristalSKUs, else to the coins.
/// </summary>
public class ShoppingController : MonoBehaviour {
	public string[] cristalSKUs;

	public void makePurchs(string SKU)
	{
		if (!Store.Buy (SKU)) {
			return;
		}
		GlobalSave gs = GameObject.FindGameObjectWithTag ("GlobalSave").GetComponent<GlobalSave> ();
		int value = GameObject.FindGameObjectWithTag ("OptinosController").GetComponent<OptionsControlller> ().donatprice;
		int slot = System.Array.IndexOf (cristalSKUs, SKU) >= 0 ? 50 : 1;
		gs.ReadData ();
		gs.whatToSave [slot] = (gs.GetInt (slot) + value).ToString ();
		gs.Saving ();
		File.Create (Application.persistentDataPath + "/purchs.gd").Close ();
	}
}
