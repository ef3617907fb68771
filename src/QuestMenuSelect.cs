using UnityEngine;

/// <summary>
/// An entry of the quest menu an NPC with several quests shows; a click opens its quest.
/// </summary>
public class QuestMenuSelect : MonoBehaviour {
	
	public Quest quest;
	public UILabel title;
	
	void OnClick ()
	{
		QuestManager.instance.ShowQuest(quest);
	}
}
