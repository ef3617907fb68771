/// <summary>
/// Completes when the player opens the quest list of the named NPC. It listens to
/// NPCButton.OnShowQuests from Start until Activate or OnDestroy, and Verify passes once that NPC
/// has been seen or ignore is set.
/// </summary>
public class QuestSpeak : QuestOptionAction
{
    private string npc;
    private bool isComplete = false;

    public QuestSpeak(QuestXml.Speak speaksXml, Quest quest)
        : base(speaksXml, quest)
    {
        npc = speaksXml.npc;
    }

    public override void Start()
    {
        NPCButton.OnShowQuests -= OnShowQuests;
        NPCButton.OnShowQuests += OnShowQuests;
    }

    public override void OnDestroy()
    {
        NPCButton.OnShowQuests -= OnShowQuests;
    }

    public override bool Verify()
    {
        return isComplete || ignore;
    }

    public override void Activate()
    {
        OnDestroy();
    }

    public void OnShowQuests(string npc)
    {
        if (this.npc == npc)
        {
            isComplete = true;
            UnityEngine.Debug.Log("QUEST SPEAK: Spoke to " + npc);
        }
    }
}
