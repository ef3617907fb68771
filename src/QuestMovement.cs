/// <summary>
/// Base of the checks on the player's movement.
/// </summary>
public class QuestMovement : QuestOptionCheck
{
    public QuestMovement(QuestXml.Action actionXml, Quest quest)
        : base(actionXml, quest)
    {
    }
}
