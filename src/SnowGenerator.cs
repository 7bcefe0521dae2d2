/*
 * Drives a particle snowfall that survives scene loads, shown only in scenes 0, 2 and 3 and hidden
 * elsewhere. Each frame it re-rolls the emission rate between minemis and maxemis. Every
 * colorChangeDelta seconds of unscaled time it nudges the start colour toward the palette chosen
 * by colorNum. Input comes from the first touch, or from the mouse when there is no touch: a press
 * on the right or left half raises or lowers the emission range, and a long horizontal drag steps
 * colorNum through the palettes with wrap-around.
 */
using UnityEngine;

public class SnowGenerator : MonoBehaviour {
    public ParticleSystem ps;
    public Color[] MyColors,MyColorsEnd ;
    public float minemis,maxemis, coef,colorChangeDelta;
    [Range(0f,1f)]
    public float scprocent;
    private float maxSwipe, swipeValue;
    private float cldtm;
    private Vector3 spos;
    private int colorNum;
    // Use this for initialization
     void Start() {
        DontDestroyOnLoad(this);
    }
    void Update() {
        // Threshold for a drag to count as a swipe: at a width of 1080 and scprocent 0.2 it is 216
        // pixels.
        maxSwipe = Screen.width * scprocent;
        if (Application.loadedLevel == 0 || Application.loadedLevel == 3 || Application.loadedLevel==2) {
            ps.gameObject.SetActive(true);
            ps.emissionRate = Random.Range(minemis, maxemis);
            Color FF = ps.startColor;
            // Dividing by timeScale keeps the colour timer in real seconds while the game is
            // slowed.
            cldtm += Time.deltaTime / Time.timeScale;
            if (cldtm> colorChangeDelta) {
                // Each channel steps by deltaTime times coef toward a fresh random target between
                // the MyColorsEnd and MyColors entries of the current palette. Once inside that
                // band, the colour wanders within it instead of settling.
                if (FF.r > Random.Range(MyColorsEnd[colorNum].r, MyColors[colorNum].r)) {
                    FF -= new Color(Time.deltaTime, 0, 0, 0) * coef;
                }
                else {
                    FF += new Color(Time.deltaTime, 0, 0, 0) * coef;
                }
                if (FF.g > Random.Range(MyColorsEnd[colorNum].g, MyColors[colorNum].g)) {
                    FF -= new Color(0, Time.deltaTime, 0, 0) * coef;
                }
                else {
                    FF += new Color(0, Time.deltaTime, 0, 0) * coef;
                }
                if (FF.b > Random.Range(MyColorsEnd[colorNum].b, MyColors[colorNum].b)) {
                    FF -= new Color(0, 0, Time.deltaTime, 0) * coef;
                }
                else {
                    FF += new Color(0f, 0f, Time.deltaTime, 0f) * coef;
                }
                cldtm = 0f;
            }
            ps.startColor = FF;
            if (Input.touchCount > 0) {
                Touch FD = Input.touches[0];
                switch (FD.phase) {
                    case TouchPhase.Began:
                        spos = FD.position;
                        swipeValue = 0;
                        // The limit is checked before the step, so the range can pass it by up to
                        // 10: maxemis 295 becomes 305, and minemis 45 drops to 35.
                        if (spos.x > Screen.width / 2) {
                            if (maxemis < 300f) {
                                maxemis += 10f;
                                minemis += 10f;
                            }
                        }
                        else {
                            if (minemis > 40f) {
                                maxemis -= 10f;
                                minemis -= 10f;
                            }
                        }
                        break;
                        case TouchPhase.Moved:
                        swipeValue = FD.position.x - spos.x;
                        break;
                    case TouchPhase.Ended:
                        // A swipe left past maxSwipe moves to the previous palette and a swipe
                        // right to the next. Both wrap between 0 and the last index of MyColors.
                        if (swipeValue < -maxSwipe) {
                                    if (colorNum > 0) {
                                        colorNum--;
                                    } else {
                                        // MyColorsEnd needs at least as many entries as MyColors,
                                        // since colorNum indexes both.
                                        colorNum = MyColors.Length - 1;
                                    }
                        }
                        if (swipeValue > maxSwipe) {
                                    if (colorNum < MyColors.Length - 1) {
                                        colorNum++;
                                    } else {
                                        colorNum = 0;
                                    }
                        }
                        break;
                }
            }
                else {
                    // The mouse path mirrors the touch path: the press position sets spos, holding
                    // the button updates swipeValue, and release applies the swipe.
                    if (Input.GetMouseButtonDown(0)) {
                        spos = Input.mousePosition;
                        if (spos.x >  Screen.width /2) {
                            
                            if (maxemis < 300f){
                                maxemis += 10f;
                                minemis += 10f;
                            }
                        }
                        else {
                            if (minemis > 40f){
                                maxemis -= 10f;
                                minemis -= 10f;
                            }
                        }
                    }
                    if (Input.GetMouseButton(0)) {
                        swipeValue = Input.mousePosition.x - spos.x;
                    }
                    if (Input.GetMouseButtonUp(0)) {
                        if (swipeValue < -maxSwipe) {
                            if (colorNum > 0) {
                                colorNum--;
                            } else {
                                colorNum = MyColors.Length - 1;
                            }
                        }
                        if (swipeValue > maxSwipe) {
                            if (colorNum < MyColors.Length - 1) {
                                colorNum++;
                            } else {
                                colorNum = 0;
                            }
                        }
                    }
            
            }
        }
        else {
            ps.gameObject.SetActive(false);
        }

    }
}
