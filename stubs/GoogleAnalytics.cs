// Stand-in for the Google Analytics plug-in (GoogleAnalytics): prints each screen and event it is sent.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics Instance { get; private set; }
    void Awake() { Instance = this; }

    public void LogScreen(string title) => Debug.Log("GoogleAnalytics.LogScreen(" + title + ")");

    public void LogEvent(string category, string label, string action, long value = 0) =>
        Debug.Log("GoogleAnalytics.LogEvent(" + category + ", " + label + ", " + action + ", " + value + ")");
}
