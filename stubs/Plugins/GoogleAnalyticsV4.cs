// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV4): the analytics service is not reached;
// each screen and event is logged as one line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(string title) => Debug.Log("Analytics screen: " + title);

    public void LogEvent(string category, string action, string label, long value) =>
        Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
}
