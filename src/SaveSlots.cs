/*
 * Shows a summary of save slots 1 to 3 on this object's first three children. It switches
 * GlobalSave to each slot's path in turn and writes value 0 plus one, the gems in value 50 and the
 * coins in value 1 into child TextMeshes 0, 1 and 2. EmtyCheking then overwrites untouched slots
 * with an empty label in the chosen language. Escape returns to mnPat.
 */
using UnityEngine;

public class SaveSlots : MonoBehaviour {

    private GlobalSave gs;
    private bool isrus;
    public GameObject mnPat;
	void Start () {
        gs = GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
        // The language is read before any slot path is switched in, so it comes from the data
        // GlobalSave held on entry.
        if (gs.saves[49] == "1")
        {
            isrus = true;
        }
        else
        {
            isrus = false;
        }
        for (int i = 1; i < 4; i++)
        {
            // Slot i fills child i-1.
            gs.ChangeDataPath(i);
            gs.ReadData();
            transform.GetChild(i - 1).GetChild(0).GetComponent<TextMesh>().text = (gs.GetInt(0) + 1).ToString();
            transform.GetChild(i - 1).GetChild(1).GetComponent<TextMesh>().text = gs.GetInt(50).ToString();
            // From 1000 up, coins are shown in thousands cut to whole hundreds, so 2550 gives
            // "2.5k".
            if (gs.GetInt(1) >= 1000)
            {
                transform.GetChild(i - 1).GetChild(2).GetComponent<TextMesh>().text = (Mathf.Floor(gs.GetInt(1) / 100f) * 100f / 1000f).ToString() + "k";
            }
            else
            {
                transform.GetChild(i - 1).GetChild(2).GetComponent<TextMesh>().text = gs.GetInt(1).ToString();
            }
        }
        EmtyCheking();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            mnPat.SetActive(true);
            gameObject.SetActive(false);
        }
	}
    public void EmtyCheking()
    {
        // This loop leaves GlobalSave on slot 3's path.
        for (int i = 1; i < 4; i++)
        {
            gs.ChangeDataPath(i);
            // A slot counts as empty when it still has 0 coins and 15 gems, the values a new slot
            // starts with. ChangeDataPath has just read the slot, so gs.saves holds its own values.
            if (gs.saves[1] == "0" && gs.saves[50] == "15")
            {
                if (isrus == false)
                {
                    transform.GetChild(i - 1).GetChild(0).GetComponent<TextMesh>().text = "Emty";
                    transform.GetChild(i - 1).GetChild(1).GetComponent<TextMesh>().text = "Emty";
                    transform.GetChild(i - 1).GetChild(2).GetComponent<TextMesh>().text = "Emty";
                }
                else
                {
                    transform.GetChild(i - 1).GetChild(0).GetComponent<TextMesh>().text = "Пусто";
                    transform.GetChild(i - 1).GetChild(1).GetComponent<TextMesh>().text = "Пусто";
                    transform.GetChild(i - 1).GetChild(2).GetComponent<TextMesh>().text = "Пусто";
                }
            }
        }
    
    }
}
