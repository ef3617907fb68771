/*
 * Destroys its whole GameObject on Awake whenever IfPremium.Enabled() returns true.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Ads/IF Lite")]
public class IFLite : MonoBehaviour {
	void Awake() {
        if(IfPremium.Enabled())
        {
			Destroy(this.gameObject);
		}
	}
}
