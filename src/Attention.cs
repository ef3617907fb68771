using UnityEngine;

/// <summary>
/// The marker that asks for the player's attention (a quest waiting); its enabled flag is the state.
/// </summary>
public class Attention : MonoBehaviour {
}
