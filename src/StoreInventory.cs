using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The store window: the items a store can offer and the ones it shows.
/// </summary>
public class StoreInventory : MonoBehaviour {
	
	public List<InvGameItem> storeItems = new List<InvGameItem>();
	public UILabel itemsLabel;
	
	/// <summary>
	/// n of the store items in random order.
	/// </summary>
	public List<InvGameItem> GetRandomItems (int n)
	{
		var result = new List<InvGameItem>(storeItems);
		Helper.Shuffle(result);
		if (n < result.Count)
			result.RemoveRange(n, result.Count - n);
		return result;
	}
	
	/// <summary>
	/// Shows these items in the store window.
	/// </summary>
	public void SetStoreItems (List<InvGameItem> items)
	{
		var names = new List<string>();
		foreach (var item in items)
			names.Add(item.itemName);
		string text = string.Join("\n", names.ToArray());
		if (itemsLabel != null)
			itemsLabel.text = text;
		Debug.Log("STORE: Showing " + string.Join(", ", names.ToArray()));
	}
}
