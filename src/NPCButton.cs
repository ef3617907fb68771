using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The talk button on an NPC: tells listeners the player spoke to it, then shows its quests.
/// </summary>
public class NPCButton : MonoBehaviour {
	
	public static event System.Action<string> OnShowQuests;
	
	public string npc;
	
	void OnClick ()
	{
		if (OnShowQuests != null)
			OnShowQuests(npc);
		
		QuestManager manager = QuestManager.instance;
		List<Quest> quests;
		if (manager != null && manager.questsNPC.TryGetValue(npc, out quests))
		{
			manager.ShowQuests(quests, null, gameObject);
		}
	}
}
