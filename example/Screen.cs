using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the renderer would show: prints each label on screen whose text is new since the last look,
/// and each attention marker that turned on or off.
/// </summary>
public class Screen
{
	Dictionary<UILabel, string> shown = new Dictionary<UILabel, string>();
	Dictionary<Attention, bool> alerts = new Dictionary<Attention, bool>();

	public void Print()
	{
		foreach (UILabel label in Resources.FindObjectsOfTypeAll(typeof(UILabel)))
		{
			string text = label.enabled && label.gameObject.activeInHierarchy ? label.text : null;
			string before;
			shown.TryGetValue(label, out before);
			if (text != before && !string.IsNullOrEmpty(text))
				Console.WriteLine("[" + label.name + "] " + text);
			shown[label] = text;
		}
		foreach (Attention attention in Resources.FindObjectsOfTypeAll(typeof(Attention)))
		{
			bool on = attention.enabled && attention.gameObject.activeInHierarchy;
			bool before;
			alerts.TryGetValue(attention, out before);
			if (on != before)
				Console.WriteLine("[" + attention.name + "] " + (on ? "on" : "off"));
			alerts[attention] = on;
		}
	}
}
