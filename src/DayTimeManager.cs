using UnityEngine;

/// <summary>
/// The day and night cycle; a placeholder, nothing here reads it.
/// </summary>
public class DayTimeManager : MonoBehaviour {
}
