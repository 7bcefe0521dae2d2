/*
 * Lets the player pick a language by swiping. Each frame it shows the LanguageObegtcs entry at the
 * level editor's LangNum, hides the rest, and tints the matching child sprite bright and the
 * others dark. A horizontal swipe of more than 100 pixels, by touch or by mouse when no finger is
 * down, moves LangNum one step with wrap-around.
 */
using UnityEngine;

public class LangChange : MonoBehaviour {
    Vector3 startPos;

    float swipeValue;
    public GameObject[] LanguageObegtcs;
    public GameObject[] pdskObgs;
   
    GameSounds GmSounds;
    LevelsEditor LEd;
    // Update is called once per frame
    void Update() {
        
        // Both lookups run every frame, so objects tagged levelEditor and SoundsInGame must exist
        // while this is active.
        LEd = GameObject.FindGameObjectWithTag("levelEditor").GetComponent<LevelsEditor>();

        GmSounds = GameObject.FindGameObjectWithTag("SoundsInGame").GetComponent<GameSounds>();
        LanguageObegtcs[LEd.LangNum].SetActive(true);
        // Child i of this transform pairs with LanguageObegtcs[i], so there must be at least as
        // many children as entries.
        transform.GetChild(LEd.LangNum).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.78f);
        for (int i = 0; i < (LEd.LangNum); i++)
        {
            LanguageObegtcs[i].SetActive(false);
            transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(0.2f, 0.2f, 0.2f, 0.6f);
        }

        for (int i = LEd.LangNum+1; i <LanguageObegtcs.Length; i++)
        {
            if (i < LanguageObegtcs.Length)
            {
                LanguageObegtcs[i].SetActive(false);
                transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(0.2f, 0.2f, 0.2f, 0.6f);
            }
        }
            // Touch input wins; mouse input is read only when no finger is down.
            if (Input.touchCount > 0)
        {
           Touch touch = Input.touches[0];
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    // Each touch starts from a zero swipe, so a tap cannot reuse the last swipe's
                    // distance.
                    startPos = touch.position;
                    swipeValue = 0;
                    break;




                case TouchPhase.Moved:
                    swipeValue = touch.position.x - startPos.x;
                    break;
                case TouchPhase.Ended:
                    // A positive distance (drag to the right) steps back, wrapping from 0 to the
                    // last index; a drag to the left steps forward, wrapping from the last index
                    // to 0. Distances of 100 pixels or less change nothing.
                    if (swipeValue > 100)
                    {
                        //playBut tut
                        GmSounds.StButPlay( 1, 1);
                        if (LEd.LangNum > 0)
                        {
                            LEd.LangNum -= 1;
                        }
                        else
                        {
                            LEd.LangNum = LanguageObegtcs.Length - 1;
                            // pdskObgs are destroyed on a forward step or on the backward wrap,
                            // but not on a plain step back or the forward wrap. From the next
                            // frame on, Unity compares a destroyed object as null, so this check
                            // skips later passes.
                            if (pdskObgs[0] != null)
                            {
                                for (int i=0;i<pdskObgs.Length;i++)
                                {
                                    Destroy(pdskObgs[i]);
                                }
                            }
                        }
                    }
                    if (swipeValue < -100)
                    {
                        //playBut tut
                        GmSounds.StButPlay( 1, 1);
                        if (LEd.LangNum < (LanguageObegtcs.Length - 1))
                        {
                            LEd.LangNum += 1;
                            if (pdskObgs[0] != null)
                            {
                                for (int i = 0; i < pdskObgs.Length; i++)
                                {
                                    Destroy(pdskObgs[i]);
                                }
                            }
                        }
                        else
                        {
                            LEd.LangNum = 0;
                        }
                    }
                    break;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Mouse down only records the start point; GetMouseButton is also true on that
                // same frame, so the distance restarts from 0.
                startPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            }
                if (Input.GetMouseButton(0))
            {
                swipeValue = Input.mousePosition.x - startPos.x;
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (swipeValue > 100)
                {
                    //playBut tut
                    GmSounds.StButPlay( 1, 1);
                    if (LEd.LangNum > 0)
                    {
                        LEd.LangNum -= 1;
                    }
                    else
                    {
                        LEd.LangNum = LanguageObegtcs.Length - 1;
                        if (pdskObgs[0] != null)
                        {
                            for (int i = 0; i < pdskObgs.Length; i++)
                            {
                                Destroy(pdskObgs[i]);
                            }
                        }
                    }
                }
                if (swipeValue < -100)
                {
                    //playBut tut
                    GmSounds.StButPlay( 1, 1);
                    if (LEd.LangNum < (LanguageObegtcs.Length - 1))
                    {
                        LEd.LangNum += 1;
                        if (pdskObgs[0] != null)
                        {
                            for (int i = 0; i < pdskObgs.Length; i++)
                            {
                                Destroy(pdskObgs[i]);
                            }
                        }
                    }
                    else
                    {
                        LEd.LangNum = 0;
                    }
                }
            }
        }
    }
}
