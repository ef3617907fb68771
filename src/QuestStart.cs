/*
 * Action that switches the quest window to another quest, looked up by title in
 * QuestManager.questsTitle at the end of the frame in which it was built.
 */
using UnityEngine;
using System.Collections;

public sealed class QuestStart : QuestOptionNode
{
    private Quest quest;

    public QuestStart(QuestXml.Start startsXml)
    {
        QuestManager.instance.StartCoroutine(Init(startsXml.quest));
    }

    private IEnumerator Init(string title)
    {
        yield return new WaitForEndOfFrame();

        // Until the lookup runs, or if the title is unknown, quest stays null.
        if (!QuestManager.instance.questsTitle.TryGetValue(title, out quest))
            Debug.LogWarning("QUEST START: Failed to find quest " + title);
    }

    public override void Activate()
    {
        QuestManager manager = QuestManager.instance;
        // A finished target just closes the panel; otherwise it becomes current and is shown after
        // 0.1 seconds, with the panel turned off and back on one frame later.
        if (quest.IsComplete())
        {
            manager.closeWindow = true;
            manager.ClosePanel();
        }
        else
        {
            manager.currentQuest = quest;
            manager.StartCoroutine(StartQuest());
        }
    }

    private IEnumerator StartQuest()
    {
        yield return new WaitForSeconds(0.1f);
        QuestManager.instance.ShowQuest(quest);
        QuestManager.instance.SetPanel(false);
        yield return new WaitForEndOfFrame();
        QuestManager.instance.SetPanel(true);
    }
}
