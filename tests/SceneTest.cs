using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests that run the scene: a fresh scene from example/'s builder on empty prefs, the
/// engine's log collected, and what the last scene left behind cleared first.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected Scene scene;
	protected List<string> log = new List<string>();
	string prefs = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid() + ".prefs");

	protected SceneTest()
	{
		Clear();
		Host.PrefsFile = prefs;
		Application.logMessageReceived += Collect;
	}

	/// <summary>
	/// Builds the scene and runs its first frame.
	/// </summary>
	protected Scene Build(int frames = 1)
	{
		scene = Scene.Build();
		Host.RunFrames(frames);
		return scene;
	}

	protected void Wait(float seconds)
	{
		Host.RunFrames(Mathf.Max(1, Mathf.RoundToInt(seconds / Host.frameTime)));
	}

	protected GameObject Find(string name)
	{
		return Program.Find(name);
	}

	protected int Count(string text)
	{
		return log.Count(l => l.Contains(text));
	}

	void Collect(string condition, string stackTrace, LogType type)
	{
		log.Add(condition);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Collect;
		Clear();
		File.Delete(prefs);
	}

	static void Clear()
	{
		foreach (GameObject go in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
			if (go != null && go.transform.parent == null)
				UnityEngine.Object.DestroyImmediate(go);
		MasterDatabase.furnaceLocation.Clear();
		MasterDatabase.cauldronLocation.Clear();
		MasterDatabase.anvilLocation.Clear();
		IfPremium.enabled = false;
		TicketLoot.initialDropped = false;
		Inventory.allowInput = true;
		HZIncentivizedAd.viewerSkips = false;
		Heyzap.displayAds = false;
		// The atlases are gathered once, and a scene load leaves them as they are.
		typeof(QuestManager).GetField("atlasDatabase", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		// Heyzap.Start subscribes its own handlers to its static events on every start.
		foreach (var type in typeof(Heyzap).GetNestedTypes())
			foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && field.Name.StartsWith("On"))
					field.SetValue(null, null);
	}
}
