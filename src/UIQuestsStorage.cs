using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The quest journal: each time it opens it lists an entry per active quest.
/// </summary>
public class UIQuestsStorage : MonoBehaviour {
	
	public GameObject entryPrefab;
	public GameObject table;
	
	List<GameObject> entries = new List<GameObject>();
	
	void OnEnable ()
	{
		// Removed at once so the table never holds the old entries beside the new ones.
		foreach (var go in entries)
		{
			DestroyImmediate(go);
		}
		entries.Clear();
		
		if (QuestManager.instance == null) return;
		
		foreach (var quest in QuestManager.instance.activeQuests)
		{
			var go = Instantiate(entryPrefab) as GameObject;
			QuestTransform.Set(go, table);
			go.GetComponent<QuestEntry>().ShowQuest(quest);
			entries.Add(go);
		}
	}
}
