/// <summary>
/// A node the quest file may mark as ignored.
/// </summary>
public class QuestOptionAction : QuestOptionNode
{
    protected bool ignore;

    public QuestOptionAction(QuestXml.Action actionXml, Quest quest)
        : base(actionXml)
    {
        ignore = actionXml.ignore;
    }
}
