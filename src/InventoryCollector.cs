using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's item slots. Each slot holds up to stackSize of one item (same name and data); an
/// empty slot is null.
/// </summary>
public class InventoryCollector : MonoBehaviour {
	
	public int slotCount = 20;
	public int stackSize = 64;
	public int selected = 0;
	public List<InvGameItem> items = new List<InvGameItem>();
	
	/// <summary>
	/// Whether the existing stacks of that item and the free slots have room for amount.
	/// </summary>
	public bool CanCollect (string name, byte data, int amount)
	{
		FillSlots();
		int room = 0;
		foreach (var item in items)
		{
			if (item == null)
				room += stackSize;
			else if (item.name == name && item.data == data)
				room += Mathf.Max(0, stackSize - item.count);
		}
		return room >= amount;
	}
	
	/// <summary>
	/// Fills the existing stacks of that item first, then free slots; what does not fit is lost.
	/// </summary>
	public void Collect (string name, byte data, int amount)
	{
		FillSlots();
		int left = amount;
		foreach (var item in items)
		{
			if (left <= 0) break;
			if (item != null && item.name == name && item.data == data && item.count < stackSize)
			{
				int add = Mathf.Min(left, stackSize - item.count);
				item.count += add;
				left -= add;
			}
		}
		for (int i = 0; i < items.Count && left > 0; i++)
		{
			if (items[i] != null) continue;
			var item = InvDatabase.CreateItem(name, data, 0);
			if (item == null)
			{
				Debug.LogWarning("INVENTORY: Unknown item " + name);
				break;
			}
			item.count = Mathf.Min(left, stackSize);
			left -= item.count;
			items[i] = item;
		}
		Debug.Log("INVENTORY: Collected " + (amount - left) + "x " + name);
		if (left > 0)
			Debug.LogWarning("INVENTORY: No room for " + left + "x " + name);
	}
	
	/// <summary>
	/// Uses up one of the item in the selected slot.
	/// </summary>
	public void Consume ()
	{
		FillSlots();
		if (selected < 0 || selected >= items.Count || items[selected] == null)
		{
			Debug.LogWarning("INVENTORY: Nothing to consume");
			return;
		}
		var item = items[selected];
		item.count--;
		if (item.count <= 0)
			items[selected] = null;
		Debug.Log("INVENTORY: Consumed " + item.name + ", " + Mathf.Max(0, item.count) + " left");
	}
	
	void FillSlots ()
	{
		while (items.Count < slotCount)
			items.Add(null);
	}
}
