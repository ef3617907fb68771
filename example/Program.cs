// The host's part of Unity for the example: builds the scene, runs frames and turns input lines into
// what a player does. Every Debug line goes to standard output; so does the text that shows on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Input, one line each: "&lt;object&gt;[#n] &lt;message&gt; [argument]" sends a message (a click is
	/// OnClick; #n picks the n-th active object of that name), "wait &lt;seconds&gt;" runs frames,
	/// "release &lt;button&gt;" releases an input button, "walk &lt;x&gt; &lt;z&gt; &lt;seconds&gt;" walks the
	/// player, "pause" and "resume" pause and resume the app, "skip" makes the viewer skip
	/// rewarded videos from then on. Lines starting with '#' are comments.
	/// </summary>
	public static void Main(string[] args)
	{
		Host.PrefsFile = "game.prefs";
		var scene = Scene.Build();
		Host.RunFrames(1);
		var screen = new Screen();
		screen.Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			Run(scene, line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries));
			screen.Print();
		}
		PlayerPrefs.Save();
	}

	static void Run(Scene scene, string[] words)
	{
		switch (words[0])
		{
			case "wait":
				Wait(Float(words[1]));
				return;
			case "release":
				Host.ReleaseButton(words[1]);
				Host.RunFrames(1);
				return;
			case "walk":
				var xz = (words[1] + " " + words[2]).Split(' ');
				scene.motor.movement.velocity = new Vector3(Float(xz[0]), 0, Float(xz[1]));
				Wait(Float(xz[2]));
				scene.motor.movement.velocity = Vector3.zero;
				return;
			case "pause":
			case "resume":
				foreach (var go in All())
					go.SendMessage("OnApplicationPause", words[0] == "pause", SendMessageOptions.DontRequireReceiver);
				Host.RunFrames(1);
				return;
			case "skip":
				HZIncentivizedAd.viewerSkips = true;
				return;
		}
		var target = Find(words[0]);
		if (target == null)
		{
			Console.WriteLine("No active object " + words[0]);
			return;
		}
		if (words.Length > 2)
			target.SendMessage(words[1], Argument(target, words[1], words[2]));
		else
			target.SendMessage(words[1]);
		Host.RunFrames(1);
	}

	static void Wait(float seconds)
	{
		Host.RunFrames(Mathf.Max(1, Mathf.RoundToInt(seconds / Host.frameTime)));
	}

	static float Float(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static IEnumerable<GameObject> All()
	{
		return ((GameObject[]) Resources.FindObjectsOfTypeAll(typeof(GameObject))).Where(go => go.activeInHierarchy);
	}

	internal static GameObject Find(string name)
	{
		int index = 1;
		int hash = name.LastIndexOf('#');
		if (hash > 0)
		{
			index = int.Parse(name.Substring(hash + 1));
			name = name.Substring(0, hash);
		}
		return All().Where(go => go.name == name).Skip(index - 1).FirstOrDefault();
	}

	/// <summary>
	/// Converts the argument to the parameter type of the receiving method: a number, a flag, an
	/// enum, or the named object (or its Transform).
	/// </summary>
	static object Argument(GameObject target, string message, string text)
	{
		var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		var type = target.GetComponents<Component>()
			.Select(c => c.GetType().GetMethod(message, flags))
			.Where(m => m != null && m.GetParameters().Length == 1)
			.Select(m => m.GetParameters()[0].ParameterType)
			.FirstOrDefault();
		if (type == null || type == typeof(string)) return text;
		if (type == typeof(GameObject)) return Find(text);
		if (type == typeof(Transform)) return Find(text).transform;
		if (type.IsEnum) return Enum.Parse(type, text, true);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
