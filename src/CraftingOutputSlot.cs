using UnityEngine;
using System;

/// <summary>
/// The output slot of a crafting station, with the recipes the station makes.
/// </summary>
public class CraftingOutputSlot : MonoBehaviour {
	public RecipeManager recipeManager = new RecipeManager();
	
	/// <summary>
	/// Reads the end time of the craft at location from the world data, saved as a DateTime under
	/// "&lt;station name&gt; &lt;location&gt;". A craft still running registers a message due when it ends
	/// through add; an ended or missing one is dropped through remove.
	/// </summary>
	protected void RestoreNotification(Vector3i location, Action<Vector3i, Notify.DelayedMessage> add, Action<Vector3i> remove)
	{
		string station = gameObject.name;
		object end = MasterDatabase.instance.terrain.world.GetData(station + " " + location);
		DateTime now = DateTime.Now;
		if (end is DateTime && (DateTime)end > now)
		{
			float seconds = (float)((DateTime)end - now).TotalSeconds;
			Debug.Log("CRAFT: " + station + " at " + location + " ready in " + seconds.ToString("F0") + " s");
			add(location, new Notify.DelayedMessage(T.UI(station + " is ready"), Time.time + seconds));
		}
		else
		{
			Debug.Log("CRAFT: " + station + " at " + location + " has no craft running");
			remove(location);
		}
	}
}
