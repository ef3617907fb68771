/*
 * Covers MasterDatabase's timed crafting stations: static furnace, cauldron and anvil maps hold a
 * due message per position and are mirrored in the world's Timed Crafting data. It also covers the
 * kill event, the navigator's EnterBlock event and released input buttons. Saved prints positions
 * in order, so map keys and saved lists compare as strings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Blocksters.Terrain;
using Xunit;

public class StationTests : SceneTest
{
	static string Saved(IEnumerable<Vector3i> list)
	{
		return string.Join(" ", list);
	}

	MasterDatabase.WorldData Data()
	{
		return (MasterDatabase.WorldData)scene.terrain.world.GetData("Timed Crafting");
	}

	[Fact]
	public void StationsLoadFromWorldAndNotifyWhenDue()
	{
		// Runs no frame, so the saved data and leftover entries are in place before the database
		// first loads.
		Build(0);
		var saved = Data();
		saved.furnace.Add(new Vector3i(9, 0, 9));
		// Entries left from an earlier load go when their craft has ended or is missing.
		MasterDatabase.anvilLocation[new Vector3i(6, 0, 2)] = null;
		MasterDatabase.furnaceLocation[new Vector3i(9, 0, 9)] = null;
		var furnace = Find("Furnace");
		// While the Furnace object is inactive nothing loads and both leftover entries stay.
		furnace.SetActive(false);
		Wait(3);
		Assert.Equal(0, Count("Loading Furnace"));
		Assert.Equal(2, MasterDatabase.furnaceLocation.Count + MasterDatabase.anvilLocation.Count);
		furnace.SetActive(true);
		float start = Time.time;
		Wait(1.5f);
		// Once active, the saved furnace at (9, 0, 9) is dropped from both the map and the saved
		// list.
		Assert.Equal("(4, 0, 2)", Saved(MasterDatabase.furnaceLocation.Keys));
		var due = MasterDatabase.furnaceLocation.Single().Value;
		// The furnace's message falls due about 30 seconds after loading began.
		Assert.InRange(due.time, start + 29, start + 31.1f);
		Assert.Equal("(2, 0, 4)", Saved(MasterDatabase.cauldronLocation.Keys));
		Assert.Equal("Cauldron is ready", MasterDatabase.cauldronLocation.Single().Value.text);
		Assert.Equal("(8, 0, 2)", Saved(MasterDatabase.anvilLocation.Keys));
		Assert.Equal("(4, 0, 2)", Saved(Data().furnace));
		Assert.Equal("(2, 0, 4)", Saved(Data().cauldron));
		Assert.Equal("(8, 0, 2)", Saved(Data().anvil));

		var label = Find("Notify").GetComponent<Notify>().label;
		// The label is hidden 0.3 seconds before the due time and shown 0.2 seconds after it.
		Wait(due.time - Time.time - 0.3f);
		Assert.False(label.gameObject.activeSelf);
		Wait(0.5f);
		Assert.True(label.gameObject.activeSelf);
		Assert.Equal("Furnace is ready", label.text);

		var second = new Notify.DelayedMessage("Repaired", Time.time);
		scene.master.AddAnvil(new Vector3i(6, 0, 2), new Notify.DelayedMessage("Old", Time.time));
		// A second AddAnvil at one position replaces the entry, and the saved list holds it once,
		// after (8, 0, 2).
		scene.master.AddAnvil(new Vector3i(6, 0, 2), second);
		Assert.Same(second, MasterDatabase.anvilLocation[new Vector3i(6, 0, 2)]);
		Assert.Equal("(8, 0, 2) (6, 0, 2)", Saved(Data().anvil));
		// Removes both the map entry and the saved position; the furnace list is untouched.
		scene.master.RemoveAnvil(new Vector3i(6, 0, 2));
		Assert.Equal("(8, 0, 2)", Saved(MasterDatabase.anvilLocation.Keys));
		Assert.Equal("(8, 0, 2)", Saved(Data().anvil));
		Assert.Equal("(4, 0, 2)", Saved(Data().furnace));
		// A replaced or removed station's message is not shown.
		Wait(0.05f);
		Assert.Equal(0, Count("NOTIFY: Old") + Count("NOTIFY: Repaired"));
	}

	[Fact]
	public void WorldWithoutStationsLoadsNothing()
	{
		var terrain = new GameObject("Terrain").AddComponent<TerrainLoader>();
		terrain.world = null;
		var go = new GameObject("MasterDatabase");
		// Kept inactive while the terrain is assigned, so the component's start-up sees it.
		go.SetActive(false);
		go.AddComponent<MasterDatabase>().terrain = terrain;
		go.SetActive(true);
		Wait(1);
		Assert.Equal(0, Count("DATABASE"));
		// After the world is set, one DATABASE line appears with no error, nothing loads and no
		// Timed Crafting data is created.
		terrain.world = new World();
		Wait(3);
		Assert.Equal(1, Count("DATABASE"));
		Assert.Equal(0, Count("Error") + Count("Exception"));
		Assert.Empty(MasterDatabase.furnaceLocation);
		Assert.Null(terrain.world.GetData("Timed Crafting"));
	}

	[Fact]
	public void KilledMobRaisesEventAndTurningClearsEachTenth()
	{
		Build();
		byte killed = 255;
		scene.master.OnKilledEvent += id => killed = id;
		// Byte 2 reaches the event as id 2 and logs the mob as spider.
		scene.master.gameObject.SendMessage("OnKilled", (byte)2);
		Assert.Equal(2, killed);
		Assert.Equal(1, Count("Mob killed: spider"));
		for (int i = 0; i < 3; i++)
		{
			Wait(0.5f);
			InputLook.turning = true;
			Wait(0.1f);
			// Each time turning is set, it is false again within 0.1 seconds.
			Assert.False(InputLook.turning);
		}
	}

	[Fact]
	public void NavigatorRaisesEnterBlockOnlyWhenTheBlockChanges()
	{
		Build();
		var world = scene.terrain.world;
		world[-1, 1, 0] = new Block(BlockTypes.Acid);
		var entered = new List<Block>();
		scene.navigator.EnterBlock += entered.Add;
		var player = scene.player.transform;
		player.position = new Vector3(3.5f, 1, 0.5f);
		Wait(0.1f);
		// (3.5, 1, 0.5) entered block (3, 1, 0); this position stays in it, so no new event.
		player.position = new Vector3(3.9f, 1.9f, 0.1f);
		Wait(0.1f);
		Assert.Equal(new[] { world[3, 1, 0] }, entered);
		player.position = new Vector3(4.2f, 1, 0.5f);
		Wait(0.1f);
		// (-0.2, 1.5, 0.3) lies in block (-1, 1, 0), the acid block placed above.
		player.position = new Vector3(-0.2f, 1.5f, 0.3f);
		Wait(0.1f);
		Assert.Equal(new[] { world[3, 1, 0], world[4, 1, 0], world[-1, 1, 0] }, entered);
	}

	[Fact]
	public void ReleasedButtonSendsTheActionInThatFrameOnly()
	{
		Build();
		// Releasing Fire shows no journal; releasing Journal shows it once and opens the quests
		// window.
		Host.ReleaseButton("Fire");
		Wait(0.05f);
		Assert.Equal(0, Count("Showing Journal"));
		Host.ReleaseButton("Journal");
		Wait(0.1f);
		Assert.Equal(1, Count("Showing Journal"));
		Assert.True(scene.inventory.questsWindow.activeSelf);

		var action = scene.inputAction;
		action.gameObject.AddComponent<DiamondManager>();
		// With no target, the release sends functionName to the action's own object, where the
		// added DiamondManager answers, and target becomes that object.
		action.target = null;
		action.functionName = "ShowMoreDiamond";
		Host.ReleaseButton("Journal");
		Wait(0.05f);
		Assert.Equal(1, Count("showing more diamonds"));
		Assert.Same(action.gameObject, action.target);
	}
}
