/*
 * Fits the view to the screen in one of two modes. With camRes set on a camera, it letterboxes the
 * camera to a 1.8 aspect when the screen is narrower. Otherwise it pins this object to a screen
 * corner, an edge centre or another object's position, repeating the placement each frame while
 * the timer c, which starts at 2, runs out.
 */
using UnityEngine;

public class UIScaler : MonoBehaviour {

	public enum corn{
		leftUp,
		leftDown,
		RightUp,
		RightDown,
		RelativeAnotherObg,
		CenterUp,
		CenterDown,
		LeftCenter,
		RightCenter
	}

	public enum axisCh{
		X_Y,
		X,
		Y
	}
	public bool transformPos;
	public bool camRes;

	public Transform RelativeObgect;
	public corn Corner;
	public axisCh axisChanged;
	private float c = 2;
	private Vector3 startPosition;
	private float r;
	private int delta;

	void Update () {
		if (camRes) {
			if (GetComponent<Camera> ().aspect < 1.8f && c > 0) {
								// Example: a 1920 by 1200 screen (aspect 1.6) gives r = (1920 /
								// 1.8) / 1200 ≈ 0.889, so the viewport is 0.889 high and starts at
								// y ≈ 0.056, centred.
								r = (GetComponent<Camera> ().pixelWidth / 1.8f) / GetComponent<Camera> ().pixelHeight;
				GetComponent<Camera> ().rect = new Rect (0, (1 - r) / 2, 1, r);
								// Zeroing c makes the letterbox apply only once.
								c = 0.0f;
						}
		} else {
			//подгон позиции
			if (c > 0) {
				if (transformPos) {
					if (Corner != corn.RelativeAnotherObg) {
						// delta is half the screen height that the parent camera leaves unused,
						// which is the letterbox band; the centre-left and centre-right cases
						// ignore it.
						delta = (Screen.height - GetComponentInParent<Camera>().pixelHeight)/2;
					}
					//слева сверху
					if (Corner == corn.leftUp) {
						// Points sit 5 pixels in from the edge. Screen y counts from the bottom
						// and the final assignment negates y, so the "up" cases sample near the
						// bottom.
						startPosition = GetComponentInParent<Camera>().ScreenToWorldPoint(new Vector3 (5, 5 + delta, 0));
					}

					//слева снизу
					if (Corner == corn.leftDown) {
						startPosition = GetComponentInParent<Camera>().ScreenToWorldPoint(new Vector3 (5, Screen.height - 5 - delta, 0));
					}

					//справа сверху
					if (Corner == corn.RightUp) {
						startPosition = GetComponentInParent<Camera>().ScreenToWorldPoint(new Vector3 (Screen.width - 5, 5 + delta, 0));
					}

					//справа снизу
					if (Corner == corn.RightDown) {
						startPosition = GetComponentInParent<Camera>().ScreenToWorldPoint(new Vector3 (Screen.width - 5, Screen.height - 5 - delta, 0));
					}

					//по центру сверху
					if (Corner == corn.CenterUp) {
						startPosition = GetComponentInParent<Camera>().ScreenToWorldPoint(new Vector3 (Screen.width/2, 5 + delta, 0));
					}

					//по центру снизу
					if (Corner == corn.CenterDown) {
						startPosition = GetComponentInParent<Camera>().ScreenToWorldPoint(new Vector3 (Screen.width/2, Screen.height - 5 - delta, 0));
					}

					//по центру слева
					if (Corner == corn.LeftCenter) {
						startPosition = GetComponentInParent<Camera>().ScreenToWorldPoint(new Vector3 (5, Screen.height / 2, 0));
					}

					//по центру справа
					if (Corner == corn.RightCenter) {
						startPosition = GetComponentInParent<Camera>().ScreenToWorldPoint(new Vector3 (Screen.width-5, Screen.height / 2, 0));
					}

					//относительно другого объекта
					if (Corner == corn.RelativeAnotherObg) {
						if (axisChanged == axisCh.X) {
							// y is pre-negated so that the final negation restores it: with
							// transform y = 3, startPosition.y is -3 and the result is 3 again.
							startPosition = new Vector3 (RelativeObgect.position.x, -transform.position.y, transform.position.z);
						}
						if (axisChanged == axisCh.Y) {
							startPosition = new Vector3 (transform.position.x, -RelativeObgect.position.y, transform.position.z);
						}
						if (axisChanged == axisCh.X_Y) {
							startPosition = new Vector3 (RelativeObgect.position.x, -RelativeObgect.position.y, transform.position.z);
						}
					}
					transform.position = new Vector3 (startPosition.x, -startPosition.y, transform.position.z);
				}
				// c only falls while above zero, so placement runs for about 2 seconds of frames
				// and then stops.
				c -= Time.deltaTime;
			}
		}
	}
}
