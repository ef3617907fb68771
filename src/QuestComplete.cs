/// <summary>
/// A dependency of a quest: another quest that must be complete first.
/// </summary>
public class QuestComplete
{
    private string title;
    private Quest quest;

    private QuestComplete(QuestXml.Complete completeXml, Quest quest)
    {
        title = completeXml.title;
        this.quest = quest;
    }

    public static QuestComplete Create(QuestXml.Complete completeXml, Quest quest)
    {
        return new QuestComplete(completeXml, quest);
    }

    public bool Verify()
    {
        Quest other;
        return QuestManager.instance.questsTitle.TryGetValue(title, out other) && other.IsComplete();
    }

    /// <summary>
    /// Listens for completed quests to re-check whether the quest became available.
    /// </summary>
    public void Start()
    {
        QuestManager manager = QuestManager.instance;
        // Unsubscribing first keeps a repeated Start from registering the handler twice.
        manager.OnQuestComplete -= OnQuestComplete;
        manager.OnQuestComplete += OnQuestComplete;
    }

    public void Activate()
    {
        StopListening();
    }

    public void OnDestroy()
    {
        StopListening();
    }

    private void StopListening()
    {
        QuestManager manager = QuestManager.instance;
        if (manager != null)
            manager.OnQuestComplete -= OnQuestComplete;
    }

    private void OnQuestComplete()
    {
        quest.CheckAvailable();
    }
}
