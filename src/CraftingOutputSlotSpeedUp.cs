/// <summary>
/// The output slot of a timed station, the furnace or the cauldron.
/// </summary>
public class CraftingOutputSlotSpeedUp : CraftingOutputSlot {
	/// <summary>
	/// The station position CalculateNotification works on; set right before each call.
	/// </summary>
	public static Vector3i location;
	
	/// <summary>
	/// Restores the notification of the craft at location, in the furnace or cauldron table by
	/// which of MasterDatabase's slots this is.
	/// </summary>
	public void CalculateNotification()
	{
		MasterDatabase db = MasterDatabase.instance;
		if (this == db.furnaceOutput)
			RestoreNotification(location, db.AddFurnace, db.RemoveFurnace);
		else
			RestoreNotification(location, db.AddCauldron, db.RemoveCauldron);
	}
}
