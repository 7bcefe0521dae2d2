/*
 * Fills this object's TextMesh with one of two line arrays, chosen by a language code copied from
 * the level editor's GameLanguage when the tagged editor exists. Start applies it unless
 * dontChagne is set.
 */
using UnityEngine;

public class LanguageController : MonoBehaviour
{
	public string[] EngishText;
	public string[] RusianText;
	public string LangChanged;
	public bool dontChagne;
	private LevelsEditor levelEditor;

	// Use this for initialization
	void Start ()
	{
	
		if (GameObject.FindGameObjectWithTag ("levelEditor") != null) {
			levelEditor = GameObject.FindGameObjectWithTag ("levelEditor").GetComponent<LevelsEditor> ();
			LangChanged = levelEditor.GameLanguage;
		}
		if (!dontChagne) {
			SetLanguage ();
		}
	}
	
	public void SetLanguage ()
	{
		if (LangChanged == "Rus") {

			for (int i=0; i<RusianText.Length; i++) {
				GetComponent<TextMesh> ().text += RusianText [i] + "\n";
			}
			// Lines are appended to the existing text with a newline each, then the last newline
			// is cut: {"A","B"} on empty text gives "A\nB".
			GetComponent<TextMesh> ().text = GetComponent<TextMesh> ().text.Substring (0, GetComponent<TextMesh> ().text.Length - 1);
			
		}
		
		if (LangChanged == "Eng") {
			
			for (int i=0; i<EngishText.Length; i++) {
				GetComponent<TextMesh> ().text += EngishText [i] + "\n";
			}
			GetComponent<TextMesh> ().text = GetComponent<TextMesh> ().text.Substring (0, GetComponent<TextMesh> ().text.Length - 1);
		}
	}
	
}
