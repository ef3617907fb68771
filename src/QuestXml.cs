using System.Xml.Serialization;

/// <summary>
/// The XmlSerializer schema of a quest file: root element quest with its NPC, title, the quests
/// that must be complete first and the steps.
/// </summary>
[XmlRoot("quest")]
public class QuestXml
{
    [XmlAttribute]
    public string npc;
    [XmlAttribute]
    public string title;
    // Only presence is read (null when the attribute is absent); see the Quest constructor.
    [XmlAttribute]
    public string nojournal;
    [XmlElement("complete")]
    public Complete[] completes;
    [XmlElement("step")]
    public Step[] steps;

    /// <summary>
    /// A step: its text, an intro shown before the text the first time, and its options.
    /// </summary>
    public class Step
    {
        [XmlAttribute]
        public string id;
        [XmlElement("intro")]
        public string intro;
        [XmlElement("text")]
        public string text;
        [XmlElement("option")]
        public Option[] options;

        public void Create(Quest quest)
        {
            quest.CreateStep(this);
        }
    }

    /// <summary>
    /// The title of a quest that must be complete before this one is available.
    /// </summary>
    public class Complete
    {
        [XmlAttribute]
        public string title;
    }

    /// <summary>
    /// An option of a step: a button (text) to a step, or an automatic advance (auto) with delays in
    /// seconds, or a check that sends the quest to fail when it no longer holds; nodes are its
    /// actions and checks.
    /// </summary>
    public class Option
    {
        [XmlAttribute]
        public string text;
        [XmlAttribute]
        public string to;
        [XmlAttribute]
        public string auto;
        [XmlAttribute]
        public string fail;
        [XmlAttribute]
        public float start;
        [XmlAttribute]
        public float check;
        [XmlAttribute]
        public float end;

        [XmlElement("reward", typeof(Reward))]
        [XmlElement("speak", typeof(Speak))]
        [XmlElement("walk", typeof(Walk))]
        [XmlElement("window", typeof(Window))]
        [XmlElement("spawn", typeof(Spawn))]
        [XmlElement("spawnmobs", typeof(SpawnMobs))]
        [XmlElement("start", typeof(Start))]
        [XmlElement("store", typeof(Store))]
        [XmlElement("teleport", typeof(Teleport))]
        public NodeOption[] nodes;
    }

    /// <summary>
    /// An element inside an option; Create builds the node that runs it.
    /// </summary>
    public class NodeOption
    {
        public virtual QuestOptionNode Create(Quest quest)
        {
            return null;
        }
    }

    /// <summary>
    /// A node that can be ignored: its check then passes without the player doing it.
    /// </summary>
    public class Action : NodeOption
    {
        [XmlAttribute]
        public bool ignore;
    }

    public class Reward : Action
    {
        [XmlAttribute]
        public string item;
        [XmlAttribute]
        public int data;
        [XmlAttribute]
        public int count;
        [XmlAttribute]
        public int exp;
        [XmlAttribute]
        public string recipe;
        // The craft slot id of the recipe
        [XmlAttribute]
        public string type;

        public override QuestOptionNode Create(Quest quest)
        {
            return QuestReward.Create(this, quest);
        }
    }

    public class Speak : Action
    {
        [XmlAttribute]
        public string npc;

        public override QuestOptionNode Create(Quest quest)
        {
            return new QuestSpeak(this, quest);
        }
    }

    public class Walk : Action
    {
        public override QuestOptionNode Create(Quest quest)
        {
            return new QuestWalk(this, quest);
        }
    }

    public class Window : Action
    {
        [XmlAttribute]
        public string id;

        public override QuestOptionNode Create(Quest quest)
        {
            return new QuestWindow(this, quest);
        }
    }

    public class Spawn : NodeOption
    {
        [XmlAttribute]
        public string mob;
        [XmlAttribute]
        public float distance;

        public override QuestOptionNode Create(Quest quest)
        {
            return new QuestSpawn(this);
        }
    }

    public class SpawnMobs : NodeOption
    {
        [XmlAttribute]
        public bool value;

        public override QuestOptionNode Create(Quest quest)
        {
            return new QuestSpawnMobs(this);
        }
    }

    public class Start : NodeOption
    {
        [XmlAttribute]
        public string quest;

        public override QuestOptionNode Create(Quest quest)
        {
            return new QuestStart(this);
        }
    }

    public class Store : NodeOption
    {
        [XmlAttribute]
        public float min;
        [XmlAttribute]
        public float max;

        public override QuestOptionNode Create(Quest quest)
        {
            return new QuestStore(this);
        }
    }

    public class Teleport : NodeOption
    {
        public override QuestOptionNode Create(Quest quest)
        {
            return new QuestTeleport();
        }
    }
}
