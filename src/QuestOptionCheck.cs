/// <summary>
/// A node that verifies once its check has completed (or when ignored).
/// </summary>
public class QuestOptionCheck : QuestOptionAction
{
    protected bool isChecking;
    protected bool isComplete;

    public QuestOptionCheck(QuestXml.Action actionXml, Quest quest)
        : base(actionXml, quest)
    {
    }

    public override bool Verify()
    {
        return isComplete || ignore;
    }
}
