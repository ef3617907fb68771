using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows short notifications in its label, and delayed messages once they are due. The label sits
/// on an object of its own (a child), since it is hidden by deactivating that object.
/// </summary>
public class Notify : MonoBehaviour {
	
	/// <summary>
	/// A message shown once Time.time reaches time; it is pending from the moment it is built.
	/// </summary>
	public class DelayedMessage
	{
		public string text;
		public float time;
		
		public DelayedMessage (string text, float time)
		{
			this.text = text;
			this.time = time;
			pending.Add(this);
		}
	}
	
	static Notify instance = null;
	static List<DelayedMessage> pending = new List<DelayedMessage>();
	
	public UILabel label;
	public float delayedSeconds = 3f;
	
	float hideTime;
	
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
		for (int i = 0; i < pending.Count; i++)
		{
			var msg = pending[i];
			if (Time.time >= msg.time)
			{
				pending.RemoveAt(i--);
				Notification(msg.text, Color.white, delayedSeconds);
			}
		}
		
		if (label.gameObject.activeSelf && Time.time >= hideTime)
		{
			label.gameObject.SetActive(false);
		}
	}
}
