/*
 * Keeps one listener alive across scene loads, destroys duplicates, and calls
 * FlurryAnalytics.Instance once.
 */
using UnityEngine;

public class FlurryAnalyticsListener : MonoBehaviour {

	static bool _instanceFound = false;
	
	void Awake () {
		if( _instanceFound ) {
			Destroy( gameObject );
			return;
		}
 
		_instanceFound = true;		
		DontDestroyOnLoad( this );
		FlurryAnalytics.Instance();
	}
}
