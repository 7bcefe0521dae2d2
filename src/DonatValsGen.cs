/*
 * Fills the purchase buttons under purchobgs[0] (money) and purchobgs[1] (crystals) one time, as
 * soon as LanguageController reports a non-empty language. Each child i gets a cost label in
 * dollars or roubles by language, a purchPrice, and a value label.
 */
using UnityEngine;

public class DonatValsGen : MonoBehaviour {
	public Transform[] purchobgs;
	public int[] money_purchvalues;
	public float[] money_purchcosts_usa, money_purchcosts_rus;
	public int[] crist_purchvalues;
	public float[] crist_purchcosts_usa, crist_purchcosts_rus;
	/// <summary>
	/// One-shot flag, cleared after the fill even if the language is neither "Eng" nor "Rus".
	/// </summary>
	int c=1;
	void Update () {
		if(GetComponent<LanguageController>().LangChanged.Length>0&&c>0)
		{
			for(int i=0;i<money_purchcosts_rus.Length;i++)
			{
				if(GetComponent<LanguageController>().LangChanged=="Eng")
					purchobgs[0].GetChild(i).FindChild("Cost").GetComponent<TextMesh>().text=money_purchcosts_usa[i].ToString()+"$";
				if(GetComponent<LanguageController>().LangChanged=="Rus")
					purchobgs[0].GetChild(i).FindChild("Cost").GetComponent<TextMesh>().text=money_purchcosts_rus[i].ToString()+"руб.";
				purchobgs[0].GetChild(i).GetComponent<DontaButton>().purchPrice=money_purchvalues[i];
				// Money values appear in thousands, truncated to hundreds: 12345 becomes 12300 /
				// 1000, shown as "12.3k".
				purchobgs[0].GetChild(i).FindChild("Value").GetComponent<TextMesh>().text=(Mathf.Floor(money_purchvalues[i]/100f)*100f/1000f)+"k";
			}
			for(int i=0;i<crist_purchcosts_rus.Length;i++)
			{
				if(GetComponent<LanguageController>().LangChanged=="Eng")
					purchobgs[1].GetChild(i).FindChild("Cost").GetComponent<TextMesh>().text=crist_purchcosts_usa[i].ToString()+"$";
				if(GetComponent<LanguageController>().LangChanged=="Rus")
					purchobgs[1].GetChild(i).FindChild("Cost").GetComponent<TextMesh>().text=crist_purchcosts_rus[i].ToString()+"руб.";
				purchobgs[1].GetChild(i).GetComponent<DontaButton>().purchPrice=crist_purchvalues[i];
				purchobgs[1].GetChild(i).FindChild("Value").GetComponent<TextMesh>().text=crist_purchvalues[i].ToString();
			}
			c=0;
		}	
	}
}
