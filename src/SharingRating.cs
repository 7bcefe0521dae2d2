/*
 * Serves as a button that either opens the Android share sheet with subject and body or opens body
 * as a link for rating; when both flags are set, both happen. The first rating click also closes a
 * warning, resumes the game music and hides destrob. A marker file in persistent storage keeps
 * those side effects from repeating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class SharingRating : MonoBehaviour {
    public string subject = "Subject text";
    public string body = "https://www.youtube.com/watch?v=XXXXXXXXXXX";
    public bool rate;
    public bool share;
    public GameObject destrob;
    private void OnMouseDown(){
        if (share) StartCoroutine(ShareAndroidText());
        if (rate) RateUs();
    }
    private IEnumerator ShareAndroidText(){
        // Sharing starts at the end of the frame, after the click has been handled.
        yield return new WaitForEndOfFrame();
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // Wrapping the intent in a chooser shows the app picker titled "Share Via" rather than a
        // default app.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", jChooser);
    }
    private void OniOSTextSharingClick(){}
    private void RateUs(){
        Application.OpenURL(body);
        // The marker file is created even when destrob is null, so the warning-closing step only
        // gets this one chance.
        if (!File.Exists(Application.persistentDataPath + "/voits.gd")){
        	if (destrob != null){
        		GameObject.FindGameObjectWithTag("GlobalVars").GetComponent<GloabalVars>().warningwin = false;
        		GameObject.FindGameObjectWithTag("MusicInGame").GetComponent<AudioSource>().Play();
        		destrob.SetActive(false);
        	}
        	// The file stays empty; only its presence matters, and the stream is closed at once so
        	// it does not stay open.
        	FileStream FS = File.Create(Application.persistentDataPath + "/voits.gd");
        	FS.Close();
        }
    }
}
