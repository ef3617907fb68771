using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One step of a quest: its text, an intro shown the first time, and the options that lead on.
/// </summary>
public class QuestStep
{
    public string id;
    public bool showIntro = true;
    protected string text;
    protected string intro;
    protected Quest quest;
    protected List<QuestOption> options = new List<QuestOption>();
    // Whether an option waits on the player (has a button text)
    protected bool waitsOnPlayer;

    public QuestStep(QuestXml.Step stepXml, Quest quest)
    {
        id = stepXml.id;
        text = stepXml.text;
        intro = stepXml.intro;
        this.quest = quest;

        if (stepXml.options != null)
        {
            foreach (QuestXml.Option optionXml in stepXml.options)
            {
                if (!string.IsNullOrEmpty(optionXml.fail))
                    options.Add(new QuestOptionFail(optionXml, quest));
                else if (!string.IsNullOrEmpty(optionXml.auto))
                    options.Add(new QuestOptionAuto(optionXml, quest));
                else
                    options.Add(new QuestOption(optionXml, quest));

                if (!string.IsNullOrEmpty(optionXml.text))
                    waitsOnPlayer = true;
            }
        }
    }

    private QuestStep(string id, Quest quest)
    {
        this.id = id;
        this.quest = quest;
    }

    /// <summary>
    /// The closing step every quest has: no text, one option that closes the dialog.
    /// </summary>
    public static QuestStep CreateEnd(Quest quest)
    {
        QuestStep step = new QuestStep("#end", quest);
        step.options.Add(new QuestOption("#close", quest));
        return step;
    }

    public void Start()
    {
        foreach (QuestOption option in options)
            option.Start();
    }

    /// <summary>
    /// Shows the step in the dialog: the intro (first time only) and text, then the options.
    /// </summary>
    public void Activate()
    {
        QuestManager manager = QuestManager.instance;
        manager.ResetOptions();

        string content = string.Empty;
        if (showIntro && !string.IsNullOrEmpty(intro))
            content = T.UI(intro) + "\n";
        if (!string.IsNullOrEmpty(text))
            content += T.UI(text);
        manager.questContent.text = content;
        showIntro = false;
        manager.ShowTextContent();

        foreach (QuestOption option in options)
            option.Activate();

        manager.ShowPanel();
        if (quest.saveProgress)
            manager.AddActiveQuest(quest);
    }

    /// <summary>
    /// A step that waits on the player stays marked while the dialog is closed.
    /// </summary>
    public void ShowPersists()
    {
        if (waitsOnPlayer)
            QuestManager.instance.attention.enabled = true;
    }

    public void ClearPersist()
    {
        QuestManager.instance.attention.enabled = false;
    }

    public bool Verify()
    {
        foreach (QuestOption option in options)
        {
            if (option.Verify())
                return true;
        }
        return false;
    }

    /// <summary>
    /// Adds the step's text under parent, for the journal.
    /// </summary>
    public void CreateInfo(GameObject parent)
    {
        GameObject go = Object.Instantiate(QuestManager.instance.infoLabelPrefab) as GameObject;
        QuestTransform.Set(go, parent);
        go.GetComponent<UILabel>().text = T.UI(text);
    }

    public void OnDestroy()
    {
        foreach (QuestOption option in options)
            option.OnDestroy();
    }
}
