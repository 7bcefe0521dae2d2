// Stand-in for the Google Analytics plug-in script (on the object tagged "gav3"): it keeps its object
// across scene loads and whether a session runs.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public bool sessionRunning;

    void Awake() { DontDestroyOnLoad(gameObject); }

    public void StartSession() { sessionRunning = true; Debug.Log("Analytics: session started"); }
    public void StopSession() { sessionRunning = false; Debug.Log("Analytics: session stopped"); }
}
