using UnityEngine;

/// <summary>
/// The touch controls of the player.
/// </summary>
public class TouchControl : MonoBehaviour {
}
