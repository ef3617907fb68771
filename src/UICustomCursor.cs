using UnityEngine;

/// <summary>
/// The GUI cursor; current is the scene's one.
/// </summary>
public class UICustomCursor : MonoBehaviour {
	
	public static UICustomCursor current = null;
	
	public bool Locked = false;
	
	void Awake ()
	{
		current = this;
	}
	
	void OnDestroy ()
	{
		if (current == this)
			current = null;
	}
}
