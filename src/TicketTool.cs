/*
 * While enabled, shows the use button and listens for incentivized video results. UseButton
 * consumes a ticket, logs it and shows the ad. Completion awards 6 diamonds, and cancellation is
 * only logged.
 */
using UnityEngine;
using static Heyzap;


[AddComponentMenu("Scripts/Item/Ticket/Ticket Tool")]
public class TicketTool : MonoBehaviour {
	
	public InventoryCollector inventoryCollector;
    public GameObject useButton;
    private void OnEnable () {
        if(useButton!=null)
            useButton.SetActiveRecursively(true);
        // These handlers are removed in OnDisable, so results arrive only while the tool is
        // enabled.
        Heyzap.Incentivized.OnComplete += OnVideoComplete;
		Heyzap.Incentivized.OnIncomplete += OnVideoFailed;
	}
    private void OnDisable () {
        if(useButton!=null)
            useButton.SetActiveRecursively(false);
        Heyzap.Incentivized.OnComplete -= OnVideoComplete;
		Heyzap.Incentivized.OnIncomplete -= OnVideoFailed;
	}

    /// <summary>
    /// adTag is ignored, so any completed incentivized video pays out while this component is
    /// enabled.
    /// </summary>
    void OnVideoComplete(string adTag) {
        Analytics.LogEvent("Completed Rewarded Video Offer");
        DiamondManager.Award(6);
	}
	
	void OnVideoFailed(string adTag) {
        Analytics.LogEvent("Canceled Rewarded Video Offer");
	}
	
	private void UseButton() {
		Debug.Log("TICKET: Requesting video ad");
        // The ticket is used up only when an ad is available to play.
        if(!Heyzap.Incentivized.IsAvailable("default"))
            return;
        inventoryCollector.Consume();
        Analytics.LogEvent("Ticket Used");
        PlayVideo();
	}
	
	private void PlayVideo(){
        if(Heyzap.Incentivized.IsAvailable("default")){
            Heyzap.Incentivized.Show("default");
        }
	}
}
