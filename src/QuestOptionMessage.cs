using UnityEngine;

/// <summary>
/// An option button of the quest dialog; QuestOption.ActivateButton fills it and its
/// UIButtonMessage calls AdvanceQuest on a click.
/// </summary>
public class QuestOptionMessage : MonoBehaviour {
	
	public UILabel label;
	public Quest quest;
	public QuestOption option;
	public string to;
	
	/// <summary>
	/// The option's actions verify and run, then the quest moves on.
	/// </summary>
	void AdvanceQuest ()
	{
		if (option.ActivateActions())
		{
			quest.Advance(to);
		}
	}
}
