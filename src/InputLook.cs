using UnityEngine;

/// <summary>
/// Look input; turning is true while the player turns the view.
/// </summary>
public class InputLook : MonoBehaviour {
	public static bool turning;
}
