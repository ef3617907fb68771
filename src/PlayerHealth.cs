using UnityEngine;

/// <summary>
/// The player's health and mana: death check, damage sounds, level-ups and respawning.
/// </summary>
public class PlayerHealth : MonoBehaviour {
	
	public CharacterAttributeList attributes;
	public AudioClip[] damageSounds;
	public Transform spawnPoint;
	
	public bool IsDead ()
	{
		return attributes[InvStat.Identifier.Health].value <= 0;
	}
	
	public void PlayDamageSound (int i)
	{
		if (i < 0 || i >= damageSounds.Length) return;
		NGUITools.PlaySound(damageSounds[i]);
	}
	
	/// <summary>
	/// Raises the base maximum, and the current value with it.
	/// </summary>
	public void HealthLevelUp (int n)
	{
		LevelUp(InvStat.Identifier.Health, n);
	}
	
	public void ManaLevelUp (int n)
	{
		LevelUp(InvStat.Identifier.Mana, n);
	}
	
	void LevelUp (InvStat.Identifier id, int n)
	{
		var attr = attributes[id];
		attr.baseMaxValue += n;
		attr.Save();
	}
	
	/// <summary>
	/// Full health, back at the spawn point.
	/// </summary>
	public void RespawnPlayer ()
	{
		attributes[InvStat.Identifier.Health].Refresh();
		if (spawnPoint != null)
			transform.position = spawnPoint.position;
		Debug.Log("PLAYER: Respawned");
	}
}
