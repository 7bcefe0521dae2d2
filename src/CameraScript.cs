/*
 * Pans the camera horizontally between two border objects, driven by tutorial steps, swipe
 * dragging or held screen-edge zones, with touch and mouse handled by parallel branches. Start
 * caches the options, global-state and tutorial components by tag, and every Update reads their
 * flags (pause, game over, tutorial state, control mode). In its first two unpaused frames Update
 * derives the pan limit maxPos from borders[0] and the visible half-width, then parks the camera
 * at -maxPos. During the tutorial it eases the camera to each limit at set tutorial steps.
 * Afterwards it clamps at the borders and applies swipe or button input.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	private OptionsControlller OptionsControl;
	private GloabalVars GloabalV;
	private TutorialController tc;
	public GameObject[] borders;
	public GameObject[] inpF;
	private Vector2 startPos;
	/// <summary>
	/// Anchor for swipe panning: a drag sets the position relative to this value rather than adding
	/// per frame, and it is only re-saved when a drag ends or during initial placement.
	/// </summary>
	private Vector3 camLastPos;
	public BotSpawnerAI btsp;
	private bool CanMoveRight=true;
	private bool CanMoveLeft=true;
	public float delta;
	/// <summary>
	/// Largest camera x for which the right screen edge stays at borders[0]; the left limit is
	/// taken as its mirror, -maxPos.
	/// </summary>
	private float maxPos;
	/// <summary>
	/// Counts down the unpaused frames that run the initial placement; it starts at 2, so placement
	/// runs twice.
	/// </summary>
	private int l=2;
	public Transform[] maxBorders;
	void Start () 
	{
		camLastPos=transform.position;
		OptionsControl=GameObject.FindGameObjectWithTag("OptinosController").GetComponent<OptionsControlller>();
		GloabalV=GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>();
		tc=GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>();
	}
	// Update is called once per frame
	void Update ()
	{
		// On game over, when ModeType is false, the camera is pinned to x = 0 every frame.
		if(GloabalV.GameIsOver&&!GloabalV.ModeType)
		{
			transform.position=new Vector3(0,transform.position.y,transform.position.z);
		}
		if(!GloabalV.pause)
		{
			if(l>0)
			{
				// The distance from the camera's x to the world x of the right screen edge is the
				// visible half-width; for example, a border at 20 with a half-width of 8 gives
				// maxPos = 12.
				maxPos=borders[0].transform.position.x-Mathf.Abs(transform.position.x-GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x);
				transform.position=new Vector3(-maxPos,transform.position.y,transform.position.z);
				camLastPos=transform.position;
				if(GloabalV.ModeType)
				{
					GloabalV.warningwin=true;
				}
				l--;
			}else
			{
				if(!GloabalV.TutorialIsOver)
				{
					if(tc.PodskazkaNumber==5)
					{
						if(transform.position.x<maxPos)
						{
						// Moves half the remaining gap per second, so it slows near the target; at
						// x = 0 with maxPos = 12 the first speed is 6 units per second.
						transform.Translate(new Vector3((maxPos-transform.position.x)/2,0,0)*Time.deltaTime);
						btsp.gameObject.SetActive(true);
						}
						// Within 0.2 of the right limit the tutorial advances past step 5, which
						// ends this easing.
						if(transform.position.x>maxPos-0.2f)
						{
							tc.PodskazkaNumber++;
						}
					}
					if(tc.PodskazkaNumber==17)
					{
						if(transform.position.x>-maxPos)
						{
							// Mirror of step 5 toward -maxPos, with the speed again half the
							// remaining gap per second.
							transform.Translate(new Vector3((-maxPos-transform.position.x)/2,0,0)*Time.deltaTime);
						}
						if(transform.position.x<-maxPos+0.2f)
						{
							// Triggers OnMouseDown on the tutorial child whose index equals the
							// current step, once the camera is near the left limit.
							tc.transform.GetChild(tc.PodskazkaNumber).SendMessage("OnMouseDown");
						}
					}
				}
			}
		}
		if(!GloabalV.pause&&GloabalV.TutorialIsOver)
		{
			// Pan speed is the chosen control mode's option value plus 0.75, so swipe and button
			// modes can be tuned separately; if neither flag is set, delta keeps its previous
			// value.
			if(OptionsControl.SwipeCtrlChanged)
			{
				delta=OptionsControl.camMoveSpeed1+0.75f;
			}else
			{
				if(OptionsControl.ButtonsCtrlChanged)
				{
					delta=OptionsControl.camMoveSpeed2+0.75f;
				}
			}
			if(Input.touchCount>0)
			{
				float maxX=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x;
				float minX=Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).x;
				// When a screen edge reaches its border, movement that way is blocked and the
				// camera is snapped to the matching limit, so it cannot drift past maxPos even
				// after a fast drag.
				if(maxX<borders[0].transform.position.x)
				{
					CanMoveRight=true;
				}else
				{
					CanMoveRight=false;
					transform.position=new Vector3(maxPos,transform.position.y,transform.position.z);
				}
				if(minX>borders[1].transform.position.x)
				{
					CanMoveLeft=true;
				}else
				{
					CanMoveLeft=false;
					transform.position=new Vector3(-maxPos,transform.position.y,transform.position.z);
				}
				// Only the most recent touch drives panning.
				Touch touch=Input.touches[Input.touchCount-1];
				if(OptionsControl.SwipeCtrlChanged)
				{
					// Swipes count only inside the vertical band between the screen heights of
					// maxBorders[0] and maxBorders[1].
					if(touch.position.y>GetComponent<Camera>().WorldToScreenPoint(maxBorders[0].position).y&&touch.position.y<GetComponent<Camera>().WorldToScreenPoint(maxBorders[1].position).y)
					{
						switch(touch.phase)
						{
						case TouchPhase.Began:
							startPos=touch.position;
							break;
						case TouchPhase.Moved:
							// X is the horizontal drag in pixels since the touch began, and
							// deltaDelta is that span in world units; for example, 100 px at 0.02
							// units per pixel gives 2 units, which delta 1.75 scales to 3.5.
							float X=touch.position.x-startPos.x;
							float deltaDelta=Mathf.Abs(Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).x-Camera.main.ScreenToWorldPoint(new Vector3(X,0,0)).x);
							// A 50-pixel dead zone ignores small drags; dragging right moves the
							// camera left, so the view follows the finger.
							if(X>50&&CanMoveLeft)
							{
								transform.position=camLastPos-new Vector3(deltaDelta*delta,0,0);
							}
							if(X<-50&&CanMoveRight)
							{
								transform.position=camLastPos+new Vector3(deltaDelta*delta,0,0);
							}
						
							break;
						case TouchPhase.Ended:
							// Committing the position here makes the next drag start from where
							// this one stopped.
							camLastPos=transform.position;
							break;
						}
					}
				}else
				{
					if(OptionsControl.ButtonsCtrlChanged)
					{
						switch(touch.phase)
						{
						case TouchPhase.Stationary:
							// Button zones are the left and right 400-pixel strips, excluding 200
							// pixels at the top and bottom; holding one pans at delta*20 units per
							// second and shows that side's marker at the pointer.
							if(Input.mousePosition.y>200)
							{
								if(Input.mousePosition.y<Screen.height-200)
								{
								if(Input.mousePosition.x>0&&Input.mousePosition.x<400)
								{
										transform.Translate(new Vector3(-delta*20,0,0)*Time.deltaTime);
										inpF[0].SetActive(true);
										inpF[1].SetActive(false);
										inpF[0].transform.position=new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,Camera.main.ScreenToWorldPoint(Input.mousePosition).y,1);
								}else if(Input.mousePosition.x<Screen.width)
								{
									if(Input.mousePosition.x>Screen.width-400)
									{
										transform.Translate(new Vector3(delta*20,0,0)*Time.deltaTime);
										inpF[1].SetActive(true);
										inpF[0].SetActive(false);
										inpF[1].transform.position=new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,Camera.main.ScreenToWorldPoint(Input.mousePosition).y,1);
									}
								}
								}
							}
						break;
						case TouchPhase.Ended:
							// Lifting the finger hides both markers.
							inpF[0].SetActive(false);
							inpF[1].SetActive(false);
						break;
						}
					}
				}
			}else
			{
				// Mouse path: the same border clamp and swipe logic as the touch path, with button
				// down, held and up taking the places of the touch phases.
				float maxX=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x;
				float minX=Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).x;
				if(maxX<borders[0].transform.position.x)
				{
					CanMoveRight=true;
				}else
				{
					CanMoveRight=false;
					transform.position=new Vector3(maxPos,transform.position.y,transform.position.z);
				}
				if(minX>borders[1].transform.position.x)
				{
					CanMoveLeft=true;
				}else
				{
					CanMoveLeft=false;
					transform.position=new Vector3(-maxPos,transform.position.y,transform.position.z);
				}
				
				if(OptionsControl.SwipeCtrlChanged)
				{
					if(Input.mousePosition.y>GetComponent<Camera>().WorldToScreenPoint(maxBorders[0].position).y&&Input.mousePosition.y<GetComponent<Camera>().WorldToScreenPoint(maxBorders[1].position).y)
					{
						if(Input.GetMouseButtonDown(0))
						{
							startPos=Input.mousePosition;
						}
						if(Input.GetMouseButton(0))
						{
							float X=Input.mousePosition.x-startPos.x;
							float deltaDelta=Mathf.Abs(Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).x-Camera.main.ScreenToWorldPoint(new Vector3(X,0,0)).x);
							if(X>50&&CanMoveLeft)
							{
								transform.position=camLastPos-new Vector3(deltaDelta*delta,0,0);
							}
							if(X<-50&&CanMoveRight)
							{
								transform.position=camLastPos+new Vector3(deltaDelta*delta,0,0);
							}
						}
						if(Input.GetMouseButtonUp(0))
						{
							camLastPos=transform.position;
						}
					}
				}else
				{
					if(OptionsControl.ButtonsCtrlChanged)
					{
						// While the button is held inside an edge zone the camera pans, gated by
						// CanMoveLeft and CanMoveRight; with no button held both markers are
						// hidden.
						if(Input.GetMouseButton(0))
						{
							if(Input.mousePosition.y>200)
							{
								if(Input.mousePosition.y<Screen.height-200)
								{
								if(Input.mousePosition.x>0&&Input.mousePosition.x<400&&CanMoveLeft)
								{
										transform.Translate(new Vector3(-delta*20,0,0)*Time.deltaTime);
										inpF[0].SetActive(true);
										inpF[1].SetActive(false);
										inpF[0].transform.position=new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,Camera.main.ScreenToWorldPoint(Input.mousePosition).y,1);
								}else if(Input.mousePosition.x<Screen.width)
								{
									if(Input.mousePosition.x>Screen.width-400&&CanMoveRight)
									{
										transform.Translate(new Vector3(delta*20,0,0)*Time.deltaTime);
										inpF[1].SetActive(true);
										inpF[0].SetActive(false);
										inpF[1].transform.position=new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,Camera.main.ScreenToWorldPoint(Input.mousePosition).y,1);
									}
								}
								}
							}
						}else
						{
							inpF[0].SetActive(false);
							inpF[1].SetActive(false);
						}
						
					}
				}
			}
				
		}
	}
	
}
