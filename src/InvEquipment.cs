using UnityEngine;

/// <summary>
/// The character's worn equipment; a placeholder, nothing here reads it.
/// </summary>
public class InvEquipment : MonoBehaviour {
}
