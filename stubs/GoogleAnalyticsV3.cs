// Stand-in for the analytics service's script on the ana_obj object: it prints what it is asked to log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() => print("StartSession");
	public void LogScreen(string title) => print("LogScreen " + title);
}
