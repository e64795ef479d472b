using UnityEngine;
using UnityEngine.Analytics;
public class AnalyticsManager : SingletonBehaviour<AnalyticsManager> {
	[SerializeField] string versionEventName = "Version 1.10";

	void Start(){
		//To know new event belong to which version of app
		OnClick_SendEvent(versionEventName);
	}
	public void SendEvent(AnalyticsEvent e){
		Analytics.CustomEvent(e.ToString());
	}
	/// <summary>
	/// Appends the number with no separator, so AnalyticsEvent X with 3 becomes "X3"; X1 with 23
	/// and X12 with 3 both give "X123".
	/// </summary>
	public void SendEvent(AnalyticsEvent e, int number){
		string eventName = e.ToString() + number.ToString();
		Analytics.CustomEvent(eventName);
	}
	///for online technicians to send custom event
	public void OnClick_SendEvent(string eventName){
		Analytics.CustomEvent(eventName);
	}

	public void SendJoinToABTestPanel(string cohortName){
		// Cohort name is appended directly, e.g. "A" gives "JoinABTestPanelA".
		string eventName = "JoinABTestPanel" + cohortName;
		Analytics.CustomEvent(eventName);
	}

	void OnDestroy(){
		// Sends queued events before this object goes away.
		Analytics.FlushEvents();
	}
}
