using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's list of item kinds; answers lookups by name through the instance set in Awake.
/// </summary>
public class InvDatabase : MonoBehaviour {
	
	static InvDatabase instance = null;
	
	public List<InvBaseItem> items = new List<InvBaseItem>();
	
	void Awake ()
	{
		instance = this;
	}
	
	void OnDestroy ()
	{
		if (instance == this)
			instance = null;
	}
	
	/// <summary>
	/// The first kind with that name, or null when unknown.
	/// </summary>
	public static InvBaseItem FindByName (string name)
	{
		if (instance == null) return null;
		foreach (var item in instance.items)
		{
			if (item != null && item.name == name)
				return item;
		}
		return null;
	}
	
	/// <summary>
	/// A new item of the named kind, or null when unknown.
	/// </summary>
	public static InvGameItem CreateItem (string name, byte data, int count)
	{
		InvBaseItem baseItem = FindByName(name);
		if (baseItem == null) return null;
		
		var item = new InvGameItem(baseItem);
		item.data = data;
		item.count = count;
		return item;
	}
}
