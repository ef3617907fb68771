/*
 * Plays an incentivized video on Watch and forwards its result by sending successMessage or
 * failMessage to target, listening only while enabled.
 */
using UnityEngine;
using static Heyzap;


[AddComponentMenu("Scripts/Ad/Watch Video")]
public class WatchVideo : MonoBehaviour {
	
	public GameObject target;
	public string successMessage;
	public string failMessage;
	
	private void OnEnable () {
        Heyzap.Incentivized.OnComplete += OnVideoComplete;
		Heyzap.Incentivized.OnIncomplete += OnVideoFailed;
	}
    private void OnDisable () {
        Heyzap.Incentivized.OnComplete -= OnVideoComplete;
		Heyzap.Incentivized.OnIncomplete -= OnVideoFailed;
	}
	
	void OnVideoComplete(string adTag) {
		Analytics.LogEvent("Finished Rewarded Video");
		target.SendMessage(successMessage);
	}
	
	void OnVideoFailed(string adTag) {
		Analytics.LogEvent("Canceled Rewarded Video");
		target.SendMessage(failMessage);
	}
	
	private void Watch() {
		if (Heyzap.Incentivized.IsAvailable("default")) {
			Heyzap.Incentivized.Show("default");
		} else {
			// With no ad available, sends RespawnPlayer to the object tagged Player without any
			// video.
			GameObject.FindWithTag("Player").SendMessage("RespawnPlayer");
		}
	}

}
