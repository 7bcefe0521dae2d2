/*
 * Forwards pointer input to scene objects through a 2D raycast at the pointer. Touches take
 * priority, each handled separately; the mouse is used only when there are none. Targets get
 * MyMouseDown on press and MyMouseDrag every frame while held, and targets without those methods
 * are ignored.
 */
using UnityEngine;

public class Mulritouch : MonoBehaviour {
	void Update () { //Untiy fixed thouch editor
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch t = Input.touches [i];
				CallBut (t);
			}
		}
		else {
			if (Input.GetMouseButtonDown (0)) {
				// A raycast with zero direction works as a point test.
				RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
				if (hit.collider != null)
					hit.transform.gameObject.SendMessage ("MyMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			if (Input.GetMouseButton (0)) {
				RaycastHit2D hit3 = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
				if (hit3.collider != null) {
						hit3.transform.gameObject.SendMessage ("MyMouseDrag", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	void CallBut(Touch touch){
		// The cast happens before the phase check, so Ended or Canceled touches send nothing.
		RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (touch.position), Vector2.zero);
		switch (touch.phase) {
						case TouchPhase.Began:
								if (hit.collider != null) {
										hit.transform.gameObject.SendMessage ("MyMouseDown", SendMessageOptions.DontRequireReceiver);//Вызывает функцию myMouseDown
								}
								break;
						// A held touch sends drag whether it keeps still or moves, as a held
						// mouse button does.
						case TouchPhase.Moved:
						case TouchPhase.Stationary:
								if (hit.collider != null) {
										hit.transform.gameObject.SendMessage ("MyMouseDrag", SendMessageOptions.DontRequireReceiver);//Вызывает функцию myMouseDrag
				}
								break;
						}
	}
}
