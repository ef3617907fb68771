/*
 * Tracks furnace, cauldron and anvil stations by block position in static dictionaries. After
 * every add or remove, it saves those positions into the terrain's world data under "Timed
 * Crafting". On startup it waits for the world, then replays each saved position into the matching
 * output slot so that slot recalculates its notification. It also clears InputLook.turning every
 * 0.1 s and relays mob kills to OnKilledEvent subscribers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using static Notify;

public class MasterDatabase : MonoBehaviour {
	/// <summary>
	/// Set in Awake. WorldData.Save reaches the terrain through it, so no add or remove may run
	/// before Awake.
	/// </summary>
	public static MasterDatabase instance = null;
	public TerrainLoader terrain;
	public CraftingOutputSlotSpeedUp furnaceOutput;
	public RecipeExperimentManager furnaceExperiment;
	public CraftingOutputSlotSpeedUp cauldronOutput;
	public RecipeExperimentManager cauldronExperiment;
	public RepairSlot anvilOutput;
	public RecipeExperimentManager anvilExperiment;

    public event System.Action<byte> OnKilledEvent;

	[System.Serializable]
	public class WorldData
	{
		/// <summary>
		/// One shared object: each Save overwrites its three lists and hands this same object to
		/// SetData.
		/// </summary>
		public static WorldData instance = new WorldData();
		/// <summary>
		/// Null until the first Save or load. LoadNotifications swaps a null list for an empty one
		/// before iterating.
		/// </summary>
		public List<Vector3i> furnace = null;
		public List<Vector3i> cauldron = null;
		public List<Vector3i> anvil = null;
		public static void Save ()
		{
			// Only the dictionary keys (positions) are written; the DelayedMessage values live in
			// memory only.
			instance.furnace = furnaceLocation.Keys.ToList();
			instance.cauldron = cauldronLocation.Keys.ToList();
			instance.anvil = anvilLocation.Keys.ToList();
			MasterDatabase.instance.terrain.world.SetData("Timed Crafting",instance);
		}
	}
	/// <summary>
	/// Static, so the tables outlive this component and are shared by every MasterDatabase.
	/// </summary>
	public static Dictionary<Vector3i,DelayedMessage> furnaceLocation = new Dictionary<Vector3i, DelayedMessage>(new Vector3iEqualityComparer());
	public static Dictionary<Vector3i,DelayedMessage> cauldronLocation = new Dictionary<Vector3i, DelayedMessage>(new Vector3iEqualityComparer());
	public static Dictionary<Vector3i,DelayedMessage> anvilLocation = new Dictionary<Vector3i, DelayedMessage>(new Vector3iEqualityComparer());
	
	void Awake()
	{
		instance = this;
				
		StartCoroutine(LoadNotifications());
		StartCoroutine(CheckTurning());
	}
	
	IEnumerator LoadNotifications()
	{
		// Polls each frame because GetData needs terrain.world to exist.
		while (terrain.world == null) { yield return new WaitForEndOfFrame(); }
		
		Debug.Log("DATABASE: Loading world data object");
		
		object obj;
		// Any exception from GetData is treated as no saved data, and loading stops.
		try
		{
			obj = terrain.world.GetData("Timed Crafting");
		}
		catch (System.Exception)
		{
			Debug.Log("DATABASE: No world data found");
			yield break;
		}
		// A null or foreign object leaves all stations unloaded.
		if (obj != null && obj is WorldData)
		{
			// Checks once a second until the furnace experiment reports DidInit. This wait is
			// skipped when no experiment is assigned.
			if (furnaceExperiment != null) { while (!furnaceExperiment.DidInit) { yield return new WaitForSeconds(1); } }
			
			var world = obj as WorldData;
			if (world.furnace == null) { world.furnace = new List<Vector3i>(); }
			foreach (var pair in world.furnace)
			{
				Debug.Log("DATABASE: Loading Furnace at " + pair.ToString());
				// The slot reads its position from this static field, so it is set right before
				// each call. For saved furnaces A and B, the sequence is location=A, calculate,
				// then location=B, calculate.
				CraftingOutputSlotSpeedUp.location = pair;
				furnaceOutput.CalculateNotification();
			}
			
			if (cauldronExperiment != null) { while (!cauldronExperiment.DidInit) { yield return new WaitForSeconds(1); } }
			
			if (world.cauldron == null) { world.cauldron = new List<Vector3i>(); }
			foreach (var pair in world.cauldron)
			{
				Debug.Log("DATABASE: Loading Cauldron at " + pair.ToString());
				CraftingOutputSlotSpeedUp.location = pair;
				cauldronOutput.CalculateNotification();			
			}
			
			if (anvilExperiment != null) { while (!anvilExperiment.DidInit) { yield return new WaitForSeconds(1); } }
			
			if (world.anvil == null) { world.anvil = new List<Vector3i>(); }
			foreach (var pair in world.anvil)
			{
				Debug.Log("DATABASE: Loading Anvil at " + pair.ToString());
				RepairSlot.location = pair;
				anvilOutput.CalculateNotification();
			}
		}
	}
	
	public void AddFurnace (Vector3i location, DelayedMessage msg)
	{
		// The indexer replaces the message when a position is added twice instead of throwing.
		furnaceLocation[location] = msg;
		WorldData.Save();
	}
	
	public void RemoveFurnace (Vector3i location)
	{
		// Removing an absent position does nothing, but the lists are still saved.
		furnaceLocation.Remove(location);
		WorldData.Save();
	}
	
	public void AddCauldron (Vector3i location, DelayedMessage msg)
	{
		cauldronLocation[location] = msg;
		WorldData.Save();
	}
	
	public void RemoveCauldron (Vector3i location)
	{
		cauldronLocation.Remove(location);
		WorldData.Save();
	}
	
	public void AddAnvil (Vector3i location, DelayedMessage msg)
	{
		anvilLocation[location] = msg;
		WorldData.Save();
	}
	
	public void RemoveAnvil (Vector3i location)
	{
		anvilLocation.Remove(location);
		WorldData.Save();
	}
	
	/// <summary>
	/// Runs while the object stays active, resetting the flag every 0.1 s, so a true set elsewhere
	/// lasts at most until the next tick.
	/// </summary>
	IEnumerator CheckTurning ()
	{
		while (true)
		{
			InputLook.turning = false;
			yield return new WaitForSeconds(0.1f);
		}
	}

    public void OnKilled(byte mobID)
    {
        // The MOBTypes cast only formats the log. Subscribers receive the raw byte, and with none
        // attached only the log happens.
        Debug.Log("Mob killed: " + (MOBTypes)mobID);
        if (OnKilledEvent != null)
            OnKilledEvent(mobID);
    }
}
