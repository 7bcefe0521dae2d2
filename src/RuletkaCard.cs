/*
 * Drives one card of a roulette screen, with the CardType choosing both its random value and what
 * a click does. Start rolls Price or delitel for value cards and fetches GlobalSave and GameSounds
 * only for the three clickable types. Update redraws the card's text each frame and fades any
 * error message. OnMouseDown spends the balance held in save slot 50: it either restores a lost
 * result for 5 or buys two attempts for 10, writing the save right away. For the restore and award
 * cards, save slot 0 being above zero sends the next scene to "Map".
 */
using System;
using UnityEngine;

public class RuletkaCard : MonoBehaviour {
    private GlobalSave GSv;
    public enum CardType {Cristal, ByuAttempts, Coins, PickAward, moneyDelitel, moneyYmnozitel, ReturnLosig};
    public CardType CrdTp;
    public int Price;
    public int delitel;
    public GameObject[] ActiveDeactiveObgs;
    public GameObject er;
    public Transform erPoint;
    private GameObject gm;
    public AudioClip[] STP;
    private GameSounds GmS;
    private int crist;
    void Start(){
        if (CrdTp == CardType.Cristal)
            Price = UnityEngine.Random.Range(1,10);
        if (CrdTp == CardType.Coins)
            Price = Mathf.RoundToInt(UnityEngine.Random.Range(1000,10000)/100f)*100;
        if (CrdTp == CardType.moneyDelitel){
            // The range excludes 200, so values run from 0 to 199: 0–49 gives 4, 50–99 gives 3 and
            // 100–199 gives 2.
            Price = UnityEngine.Random.Range(0,200);
            if (Price < 50)
                delitel = 4;
            else if (Price < 100)
                delitel = 3;
            else
                delitel = 2;
        }
		// Only these types set GSv and GmS, and only their OnMouseDown branches use them.
		if (CrdTp == CardType.PickAward || CrdTp == CardType.ByuAttempts || CrdTp == CardType.ReturnLosig){
			GSv = GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
            GmS = GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
            GSv.ReadData();
            if (CrdTp == CardType.ReturnLosig)
                delitel = GSv.GetInt(50);
        }
    }
    void Update () {
        if (CrdTp == CardType.Coins || CrdTp == CardType.Cristal){
            if (Price >= 1000)
                GetComponentInChildren<TextMesh>().text = (Mathf.Floor(Price/100)*100/1000).ToString()+"k";
            else
                GetComponentInChildren<TextMesh>().text = Price.ToString();
        }
        if (CrdTp == CardType.moneyDelitel){
            if (delitel == 2)
            GetComponentInChildren<TextMesh>().text = "-1/2";
            if (delitel == 3)
            GetComponentInChildren<TextMesh>().text = "-1/3";
            if (delitel == 4)
            GetComponentInChildren<TextMesh>().text = "-1/4";
        }
        if ((CrdTp == CardType.ByuAttempts) && (gm != null)){
            // Alpha drops by 0.005 each frame, so a fully opaque message lasts about 200 frames
            // before it is destroyed.
            if (gm.GetComponent<TextMesh>().color.a >= 0.01f) {
                gm.GetComponent<TextMesh>().color -= new Color(0,0,0,0.005f);
            } else {
                Destroy (gm);
            }
        }
    }
    void OnMouseDown(){
        // Costs 5 from the balance and writes Price to slot 1; both values are stored before
        // Saving so that they persist together.
        if (CrdTp == CardType.ReturnLosig && delitel>4){
            delitel -= 5;
            GSv.whatToSave[1] = Price.ToString();
			GSv.whatToSave[50] = delitel.ToString();
			GSv.Saving();
            ActiveDeactiveObgs[0].SetActive(false);
            ActiveDeactiveObgs[1].SetActive(false);
            ActiveDeactiveObgs[2].SetActive(false);
            if (GSv.GetInt(0) > 0)
                ActiveDeactiveObgs[1].GetComponent<RuletkaCard>().ActiveDeactiveObgs[1].GetComponent<LoadScene>().levelName = "Map";
            ActiveDeactiveObgs[1].GetComponent<RuletkaCard>().ActiveDeactiveObgs[1].SetActive(true);
			gameObject.SetActive(false);
        }
        if (CrdTp == CardType.ByuAttempts){
            // Costs 10 from slot 50, adds 2 to the Ruletka's popitok and saves the current local
            // time in slots 51 to 56, with the new attempt count in slot 57.
            if (GSv.GetInt(50) >= 10){
                crist = GSv.GetInt(50);
                ActiveDeactiveObgs[0].GetComponent<Ruletka>().popitok += 2;
                crist -= 10;
                GSv.whatToSave[50] = crist.ToString();
                GSv.whatToSave[51] = DateTime.Now.Year.ToString();
                GSv.whatToSave[52] = DateTime.Now.Month.ToString();
                GSv.whatToSave[53] = DateTime.Now.Day.ToString();
                GSv.whatToSave[54] = DateTime.Now.Hour.ToString();
                GSv.whatToSave[55] = DateTime.Now.Minute.ToString();
                GSv.whatToSave[56] = DateTime.Now.Second.ToString();
                GSv.whatToSave[57] = ActiveDeactiveObgs[0].GetComponent<Ruletka>().popitok.ToString();
                GSv.Saving();
                GmS.PlaySound(STP[0],1f);
            } else {
                // Any message still fading is replaced, so only one error message shows at a time.
                if (gm != null) Destroy (gm);
                gm = Instantiate(er, erPoint.position, erPoint.rotation) as GameObject;
                GmS.PlaySound(STP[1],1f);
            }
        }
        if (CrdTp == CardType.PickAward){
            if (GSv.GetInt(0) > 0)
                ActiveDeactiveObgs[1].GetComponent<LoadScene>().levelName = "Map";
            ActiveDeactiveObgs[1].SetActive(true);
        }
    }
}
