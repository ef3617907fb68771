using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An NPC's stock and price factor, rolled once and then kept.
/// </summary>
public class NPCStore : MonoBehaviour {
	
	List<InvGameItem> items = null;
	
	public float costFactor { get; private set; }
	
	/// <summary>
	/// Null until SetItems is called.
	/// </summary>
	public List<InvGameItem> GetItems ()
	{
		return items;
	}
	
	public void SetItems (List<InvGameItem> items, float costFactor)
	{
		this.items = items;
		this.costFactor = costFactor;
		Debug.Log("STORE: " + items.Count + " items, cost factor " + costFactor);
	}
}
