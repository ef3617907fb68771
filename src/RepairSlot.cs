/// <summary>
/// The output slot of the anvil. A CraftingOutputSlot, so quests can find it as a craft.
/// </summary>
public class RepairSlot : CraftingOutputSlot {
	/// <summary>
	/// The anvil position CalculateNotification works on; set right before each call.
	/// </summary>
	public static Vector3i location;
	
	/// <summary>
	/// Restores the notification of the repair at location in the anvil table.
	/// </summary>
	public void CalculateNotification()
	{
		MasterDatabase db = MasterDatabase.instance;
		RestoreNotification(location, db.AddAnvil, db.RemoveAnvil);
	}
}
