/// <summary>
/// Base of the nodes inside a quest option: actions run when the option is taken, checks that must
/// pass first.
/// </summary>
public class QuestOptionNode
{
    public QuestOptionNode()
    {
    }

    public QuestOptionNode(QuestXml.NodeOption nodeXml)
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Activate()
    {
    }

    public virtual bool Verify()
    {
        return true;
    }

    public virtual void OnDestroy()
    {
    }
}
