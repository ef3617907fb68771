using UnityEngine;

/// <summary>
/// Moves a creature by teleporting, with an effect where it stood.
/// </summary>
public class BehaviourController : MonoBehaviour {
	
	public GameObject teleportEffectPrefab;
	
	public void TeleportTo (Vector3 position)
	{
		SpawnTeleportEffect();
		transform.position = position;
		Debug.Log("BEHAVIOUR: " + name + " teleported to " + position);
	}
	
	/// <summary>
	/// A copy of the effect prefab where the creature stands.
	/// </summary>
	public void SpawnTeleportEffect ()
	{
		if (teleportEffectPrefab != null)
			Instantiate(teleportEffectPrefab, transform.position, transform.rotation);
		Debug.Log("BEHAVIOUR: Teleport effect at " + transform.position);
	}
}
