/*
 * Keeps one attribute object per stat identifier, created in Awake. The attribute constructors
 * read each saved base from CharPrefs. Any lookup before Awake fails because the dictionary is
 * still null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The character's attributes by identifier, built in Awake with their bases loaded from CharPrefs.
/// The starting bases are the ones StatsCollector.ResetSkills puts back.
/// </summary>
public class CharacterAttributeList : MonoBehaviour {
	private Dictionary<InvStat.Identifier, CharacterAttribute> attributes;
	
	void Awake()
	{
		attributes = new Dictionary<InvStat.Identifier, CharacterAttribute>();
		Add(new CharacterAttribute(InvStat.Identifier.Health, 100));
		Add(new CharacterAttribute(InvStat.Identifier.Mana, 100));
		Add(new CharacterAttribute(InvStat.Identifier.Breath, 30));
		Add(new CharacterAttribute(InvStat.Identifier.SwordDamage, 0));
		Add(new CharacterAttribute(InvStat.Identifier.MagicDamage, 0));
		Add(new CharacterAttribute(InvStat.Identifier.BowForce, 0));
		Add(new CharacterAttribute(InvStat.Identifier.BowDamage, 0));
		Add(new CharacterAttribute(InvStat.Identifier.GunDamage, 0));
		// The Max kinds start at base 0 and cap at 1, 0.5 and 1; DigSpeed starts at 1 and can fall
		// only to 0.9.
		Add(new CharacterAttributeMax(InvStat.Identifier.LootDistance, 0, 1));
		Add(new CharacterAttributeMax(InvStat.Identifier.Speed, 0, 0.5f));
		Add(new CharacterAttributeMax(InvStat.Identifier.FlySpeed, 0, 1));
		Add(new CharacterAttributeMin(InvStat.Identifier.DigSpeed, 1, 0.9f));
	}
	
	private void Add(CharacterAttribute attr)
	{
		// An id added twice keeps the later attribute.
		attributes[attr.id] = attr;
	}
	
	public CharacterAttribute this[InvStat.Identifier id] {
		get {
			// An id never added throws KeyNotFoundException.
			return attributes[id];
		}
	}
	
	/// <summary>
	/// Returns null when the attribute under id is not a CharacterAttributeMax, as for Health.
	/// </summary>
	public CharacterAttributeMax GetMax(InvStat.Identifier id)
	{
		return attributes[id] as CharacterAttributeMax;
	}
	
	public CharacterAttributeMin GetMin(InvStat.Identifier id)
	{
		return attributes[id] as CharacterAttributeMin;
	}
	
	public void Save()
	{
		foreach (var attr in attributes.Values)
			attr.Save();
	}
}
