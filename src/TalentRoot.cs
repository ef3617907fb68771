using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The character's talents; each adds a bonus to one attribute.
/// </summary>
public class TalentRoot : MonoBehaviour {
	[System.Serializable]
	public class Talent
	{
		public InvStat.Identifier stat;
		public float bonus;
	}
	
	public CharacterAttributeList attributes;
	public List<Talent> talents;
	
	void Start()
	{
		Refresh();
	}
	
	/// <summary>
	/// Clears every attribute's bonus, then adds each talent's bonus to its attribute.
	/// </summary>
	public void Refresh()
	{
		foreach (InvStat.Identifier id in System.Enum.GetValues(typeof(InvStat.Identifier)))
			attributes[id].bonus = 0;
		foreach (var talent in talents)
			attributes[talent.stat].bonus += talent.bonus;
	}
}
