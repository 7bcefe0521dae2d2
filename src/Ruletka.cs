/*
 * Runs a swipe-driven roulette laid out as a horizontal strip of card objects under line. Start
 * loads GlobalSave and fills the strip. Each Update checks for a stopped spin, pays out the card
 * nearest spawn point 7 into saved coins (slot 1) or crystals (slot 50), and then centres that
 * card. As the strip slides, cards are respawned at its ends and shown only between points 4 and
 * 10. A long enough touch or mouse swipe spends one popitok try and starts a decelerating slide,
 * and the text meshes are refreshed every frame.
 */
using UnityEngine;

public class Ruletka : MonoBehaviour {
    public Transform line;
    public GameObject[] cards;
    public Transform[] CardsSpPnts;
    public TextMesh[] valuesMeshs;
    /// <summary>
    /// Spins left: loaded from save slot 57, spent one per swipe, and written back to slot 57 when
    /// a spin pays out.
    /// </summary>
    public int popitok;
    public bool cheking;
    private Vector3 startPos;
    private float swipeValue; 
    private GameObject gm;
    private GameObject lastCard;
    private GameObject firsCard;
    /// <summary>
    /// The card that won the last spin; while set, Update slides the line to centre it on point 7.
    /// </summary>
    private Transform SetObg;
    public GlobalSave glS;
    /// <summary>
    /// Current slide speed in units per second, applied along dir. It starts at 1, so the stop
    /// check stays false until the first swipe.
    /// </summary>
    private float DrSpeed=1;
    private bool beganMove;
    private float dir;
    private int awardDue=1;
    void Start(){
        glS=GameObject.FindGameObjectWithTag("GlobalSave").GetComponent<GlobalSave>();
        glS.ReadData();
        NewLine(0,CardsSpPnts.Length);
        if (!cheking){
            // Unless a check is pending, the panel above valuesMeshs[11] is shown and the saved
            // tries are loaded; a pending check leaves both to Update.
            valuesMeshs[11].transform.parent.parent.gameObject.SetActive(true);
            popitok=glS.GetInt(57);
        }
    }
    void Update(){
        // Setting cheking from outside grants one try above the saved count and hides that panel;
        // the flag is then cleared, so this runs once per request.
        if (cheking){
            glS.ReadData();
            popitok=1+glS.GetInt(57);
            valuesMeshs[11].transform.parent.parent.gameObject.SetActive(false);
            cheking=false;
        }
        
        // After a stop, the line is nudged at 5 units per second until the winning card's x is
        // within 0.1 of point 7. Only then, and only with tries left, is beganMove cleared so that
        // a new swipe is accepted.
        if (SetObg!=null){
            if (SetObg.position.x<CardsSpPnts[7].position.x-0.1f){
                line.Translate(new Vector3(5f,0,0)*Time.deltaTime);
            }
            else if (SetObg.position.x>CardsSpPnts[7].position.x+0.1f){line.Translate(new Vector3(-5f,0,0)*Time.deltaTime);}
            else if (popitok>0){beganMove=false;}
        }
        // A spin counts as stopped once DrSpeed falls under 0.5, and zeroing it also halts the
        // slide at the end of Update.
        if (Mathf.Abs(DrSpeed)<0.5f){
            DrSpeed=0;
            for (int a=0;a<line.childCount;a++){
                // The first child within 4 units of point 7, in child order, is taken as the
                // result.
                if (Mathf.Abs(line.GetChild(a).position.x-CardsSpPnts[7].position.x)<4f){    
                    // awardDue is set back to 1 by each swipe, so one spin awards exactly once.
                    if (awardDue>0){
                        SetObg=line.GetChild(a);
                        // Each card type changes a save slot and shows its own result panels; slot
                        // 1 holds coins and slot 50 crystals, matching the counters refreshed at
                        // the end of Update.
                        if (SetObg.GetComponent<RuletkaCard>().CrdTp==RuletkaCard.CardType.Cristal){
                            glS.whatToSave[50]=(glS.GetInt(50)+SetObg.GetComponent<RuletkaCard>().Price).ToString();
                            valuesMeshs[3].transform.parent.gameObject.SetActive(true);
                            valuesMeshs[5].transform.parent.gameObject.SetActive(true);
                            valuesMeshs[3].text=SetObg.GetComponent<RuletkaCard>().Price.ToString();
                        }
                        if (SetObg.GetComponent<RuletkaCard>().CrdTp==RuletkaCard.CardType.Coins){
                            glS.whatToSave[1]=(glS.GetInt(1)+SetObg.GetComponent<RuletkaCard>().Price).ToString();
                            valuesMeshs[2].transform.parent.gameObject.SetActive(true);
                            valuesMeshs[5].transform.parent.gameObject.SetActive(true);
                            if (SetObg.GetComponent<RuletkaCard>().Price>=1000){
                                // Large prizes are shown in thousands with the hundreds truncated:
                                // a Price of 2350 becomes 23 hundreds and shows as "2.3k".
                                valuesMeshs[2].text=(Mathf.Floor(SetObg.GetComponent<RuletkaCard>().Price/100f)*100f/1000f).ToString()+"k";
                            }else{
                                valuesMeshs[2].text=(SetObg.GetComponent<RuletkaCard>().Price).ToString();
                            }
                        }
                        if (SetObg.GetComponent<RuletkaCard>().CrdTp==RuletkaCard.CardType.moneyDelitel){
                            // Before the cut, the current coin count is handed to the Reclam and
                            // RuletkaCard behind panels 9 and 10.
                            valuesMeshs[9].transform.parent.GetComponent<Reclam>().addMonVall=glS.GetInt(1);
                            valuesMeshs[10].transform.parent.GetComponent<RuletkaCard>().Price=glS.GetInt(1);
                            // This keeps coins minus coins/delitel, rounded to tens: 1200 coins
                            // with delitel 4 gives 900, and the panel shows "-1/4".
                            glS.whatToSave[1]=(Mathf.RoundToInt((glS.GetInt(1)-glS.GetInt(1)/SetObg.GetComponent<RuletkaCard>().delitel)/10f)*10).ToString();
                            valuesMeshs[12].transform.parent.gameObject.SetActive(true);
                            valuesMeshs[7].transform.parent.gameObject.SetActive(true);
                            valuesMeshs[9].transform.parent.gameObject.SetActive(true);
                            valuesMeshs[10].transform.parent.gameObject.SetActive(true);
                            valuesMeshs[7].text="-1/"+SetObg.GetComponent<RuletkaCard>().delitel.ToString();
                        }
                        if (SetObg.GetComponent<RuletkaCard>().CrdTp==RuletkaCard.CardType.moneyYmnozitel){
                            
                            // Doubles the coins, rounded to the nearest ten: 1234 becomes 2468,
                            // which is saved as 2470.
                            glS.whatToSave[1]=(Mathf.RoundToInt(glS.GetInt(1)*2/10f)*10).ToString();
                            valuesMeshs[5].transform.parent.gameObject.SetActive(true);
                            valuesMeshs[8].transform.parent.gameObject.SetActive(true);
                        }
                        swipeValue=0;
                        
                        // Local time of this spin, read once and stored together with the tries
                        // left in a single save.
                        System.DateTime now=System.DateTime.Now;
                        glS.whatToSave[51]=(now.Year).ToString();
                        glS.whatToSave[52]=(now.Month).ToString();
                        glS.whatToSave[53]=(now.Day).ToString();
                        glS.whatToSave[54]=(now.Hour).ToString();
                        glS.whatToSave[55]=(now.Minute).ToString();
                        glS.whatToSave[56]=(now.Second).ToString();
                        glS.whatToSave[57]=(popitok).ToString();
                        glS.Saving();
                        awardDue=0;
                    }
                }
            }
        }

        // With dir above 0, five new cards fill points 0 to 4 once firsCard comes within one
        // frame's travel of point 5. With dir below 0, points 10 to 14 are filled once lastCard
        // nears point 9.
        if (dir>0){
            if (firsCard.transform.position.x>CardsSpPnts[5].position.x-DrSpeed*Time.deltaTime){NewLine(0,5);}
        }else if (dir<0){
            if (lastCard.transform.position.x<CardsSpPnts[9].position.x+DrSpeed*Time.deltaTime){NewLine(10,15);}    
        }
        for (int a=0;a<line.childCount;a++){
            // Activation uses the outer margin and deactivation the inner one, and deactivation
            // runs second. A card therefore ends a frame shown only while its x lies between point
            // 4 plus one frame's travel and point 10 minus it.
            if (line.GetChild(a).position.x>=CardsSpPnts[4].position.x-DrSpeed*Time.deltaTime){
                if (line.GetChild(a).position.x<=CardsSpPnts[10].position.x+DrSpeed*Time.deltaTime){
                    line.GetChild(a).gameObject.SetActive(true);                    
                }
            }
            if (line.GetChild(a).position.x>CardsSpPnts[10].position.x-DrSpeed*Time.deltaTime||line.GetChild(a).position.x<CardsSpPnts[4].position.x+DrSpeed*Time.deltaTime){
                    line.GetChild(a).gameObject.SetActive(false);
            }
        }


        // Only the first touch is read; the mouse branch runs only when no touch is present.
        if (Input.touchCount>0){
            Touch T=Input.touches[0];
            switch (T.phase){
            case TouchPhase.Began:
                startPos=T.position;
                swipeValue=0;
                break;
            case TouchPhase.Moved:
                swipeValue=T.position.x-startPos.x;
                break;
            case TouchPhase.Ended:
                // A release starts a spin only past 150 pixels either way, and only while stopped
                // with tries left. The start speed is |swipe|/10 below 250 and |swipe|/20 from 250
                // up, rounded. So 200 gives 20, 249 gives 25, 300 gives 15, and 250 gives 12,
                // because Mathf.Round rounds halves to even.
                if (!beganMove&&popitok>0){
                if (swipeValue>150){beganMove=true;
                    if (swipeValue<250){DrSpeed=Mathf.Round(Mathf.Abs(swipeValue)/10);}
                    else{DrSpeed=Mathf.Round(Mathf.Abs(swipeValue)/20);}
                    // A rightward swipe sets dir to -1 and a leftward one sets it to 1. Each spin
                    // spends a try and hides the previous result panels, and clearing SetObg stops
                    // the centring from working against the slide.
                    dir=-1;awardDue=1;popitok--;valuesMeshs[2].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[3].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[5].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[7].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[8].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[9].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[10].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[12].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[6].gameObject.SetActive(false);SetObg=null;
                    }
                    if (swipeValue<-150){beganMove=true;
                      if (swipeValue>-250){DrSpeed=Mathf.Round(Mathf.Abs(swipeValue)/10);}
                    else{DrSpeed=Mathf.Round(Mathf.Abs(swipeValue)/20);}
                        dir=1;awardDue=1;popitok--;
                        valuesMeshs[2].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[3].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[5].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[7].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[8].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[9].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[10].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[12].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[6].gameObject.SetActive(false);SetObg=null;
                    }
                }
                break;               
            }
        }else{
            // swipeValue is the horizontal drag since the button went down, and release applies
            // the same thresholds and effects as the touch path.
            if (Input.GetMouseButtonDown(0)){
                startPos=Input.mousePosition;
            }
            if (Input.GetMouseButton(0)){
                swipeValue=Input.mousePosition.x-startPos.x;
            }
            if (Input.GetMouseButtonUp(0)&&!beganMove&&popitok>0){
                if (swipeValue>150){beganMove=true;
                    if (swipeValue<250){DrSpeed=Mathf.Round(Mathf.Abs(swipeValue)/10);}
                    else{DrSpeed=Mathf.Round(Mathf.Abs(swipeValue)/20);}
                    dir=-1;awardDue=1;popitok--;valuesMeshs[2].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[3].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[5].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[6].gameObject.SetActive(false);
                    valuesMeshs[7].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[8].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[9].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[10].transform.parent.gameObject.SetActive(false);
                    valuesMeshs[12].transform.parent.gameObject.SetActive(false);
                    SetObg=null;
                    }
                    if (swipeValue<-150){beganMove=true;
                      if (swipeValue>-250){DrSpeed=Mathf.Round(Mathf.Abs(swipeValue)/10);}
                    else{DrSpeed=Mathf.Round(Mathf.Abs(swipeValue)/20);}
                        dir=1;awardDue=1;popitok--;
                        valuesMeshs[2].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[3].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[5].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[6].gameObject.SetActive(false);
                        valuesMeshs[7].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[8].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[9].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[10].transform.parent.gameObject.SetActive(false);
                        valuesMeshs[12].transform.parent.gameObject.SetActive(false);
                        SetObg=null;
                    }
            }
        }
        // Coin counts from 1000 up are shown in thousands with the hundreds truncated, so 1234
        // shows "1.2k".
        if (glS.GetInt(1)>=1000){
            valuesMeshs[0].text=(Mathf.Floor(glS.GetInt(1)/100f)*100f/1000f).ToString()+"k";
            }else{
            valuesMeshs[0].text=(glS.GetInt(1)).ToString();
        }
        valuesMeshs[1].text=glS.GetInt(50).ToString();
        valuesMeshs[4].text=popitok.ToString();
        // Speed falls by 3 per second while sliding. A start speed of 20 drops under 0.5 after
        // about 6.5 seconds, having travelled roughly 20²/6 ≈ 67 units.
        if (beganMove&&DrSpeed!=0){
            line.Translate(new Vector3(DrSpeed*dir,0,0)*Time.deltaTime);
            DrSpeed-=Time.deltaTime*3;
        }
    }    
    /// <summary>
    /// Spawns one random card under line at each spawn point from mimNum up to maxNum-1. With no
    /// coins, the last ten entries of cards are left out of the draw, so cards must hold more than
    /// ten prefabs.
    /// </summary>
    private void NewLine(int mimNum,int maxNum){
        for (int a=mimNum;a<maxNum;a++){
            if (glS.GetInt(1)>0){
                gm=Instantiate(cards[Random.Range(0,cards.Length)],CardsSpPnts[a].position,CardsSpPnts[a].rotation)as GameObject;    
            }else{
                gm=Instantiate(cards[Random.Range(0,cards.Length-10)],CardsSpPnts[a].position,CardsSpPnts[a].rotation)as GameObject;
            }
            gm.transform.parent=line;
            // The (0,15) call records both end cards. A refill records only the new end on its
            // side: firsCard from point 0 when dir is above 0, otherwise lastCard at maxNum-1.
            // Start passes CardsSpPnts.Length, so it sets both ends only when there are 15 spawn
            // points.
            if (mimNum==0&&maxNum==15){
                
                if (a==0){firsCard=gm;}
                if (a==maxNum-1){lastCard=gm;}
            }else if (dir>0){
                if (a==0){firsCard=gm;}
            }
            else if (a==maxNum-1){lastCard=gm;}
        }
    }
}
