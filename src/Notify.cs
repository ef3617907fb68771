using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows short notifications in its label, and the delayed messages of the timed stations in
/// MasterDatabase once they are due. The label sits on an object of its own (a child), since it is
/// hidden by deactivating that object.
/// </summary>
public class Notify : MonoBehaviour {
	
	/// <summary>
	/// A message shown once Time.time reaches time, while a station holds it.
	/// </summary>
	public class DelayedMessage
	{
		public string text;
		public float time;
		
		public DelayedMessage (string text, float time)
		{
			this.text = text;
			this.time = time;
		}
	}
	
	static Notify instance = null;
	
	public UILabel label;
	public float delayedSeconds = 3f;
	
	float hideTime;
	HashSet<DelayedMessage> shown = new HashSet<DelayedMessage>();
	
	void Awake ()
	{
		instance = this;
		label.gameObject.SetActive(false);
	}
	
	void OnDestroy ()
	{
		if (instance == this)
			instance = null;
	}
	
	/// <summary>
	/// Shows text in the label for that many seconds.
	/// </summary>
	public static void Notification (string text, Color color, float seconds)
	{
		Debug.Log("NOTIFY: " + text);
		if (instance == null) return;
		
		instance.label.text = text;
		instance.label.color = color;
		instance.label.gameObject.SetActive(true);
		instance.hideTime = Time.time + seconds;
	}
	
	void Update ()
	{
		foreach (var table in new[] { MasterDatabase.furnaceLocation, MasterDatabase.cauldronLocation, MasterDatabase.anvilLocation })
		{
			foreach (var msg in table.Values)
			{
				if (Time.time >= msg.time && shown.Add(msg))
					Notification(msg.text, Color.white, delayedSeconds);
			}
		}
		
		if (label.gameObject.activeSelf && Time.time >= hideTime)
		{
			label.gameObject.SetActive(false);
		}
	}
}
