using UnityEngine;

public class InputAction : MonoBehaviour
{
    // where to send the event messages
    public GameObject target = null;

    // what to send the target gameObject
    public string functionName = null;

    public string key = null;

	// Sends the message when the button is released
	void Update() {
        // key must name an axis defined in the Input Manager, or GetButtonUp throws
        // ArgumentException.
        if(Input.GetButtonUp(key)) {
            // The target is resolved lazily and then cached, so once it falls back to this object
            // the choice is kept.
            if(target == null) target = gameObject;
            // With the default options SendMessage logs an error if no receiver exists.
            target.SendMessage(functionName);
        }
	}
}
