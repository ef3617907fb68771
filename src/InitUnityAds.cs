/*
 * Initializes Unity Ads once at Start with debug logging. It skips platforms where ads aren't
 * supported and leaves an SDK that is already initialized alone.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class InitUnityAds : MonoBehaviour {

	public string androidAppId= "YOUR_ANDROID_APP_ID";
	public string iosAppId="YOUR_IOS_APP_ID";
	// Use this for initialization
	void Start () {
		Advertisement.debugLevel= Advertisement.DebugLevel.Debug;
		if(!Advertisement.isInitialized){
			if(!Advertisement.isSupported){
				Debug.Log("UnityAds are not supported in this platform");
				return;
			}
			Advertisement.allowPrecache=true;
			var finalAppId=androidAppId;
			
			Debug.Log("Initializing app with app id "+finalAppId);
			// Test mode follows whether this is a debug build.
			Advertisement.Initialize(finalAppId,Debug.isDebugBuild);
		}
	}
}
