/*
 * Check that completes once the UI window found by its XML id is active in the hierarchy, polled
 * every frame.
 */
using UnityEngine;
using System.Collections;

public sealed class QuestWindow : QuestOptionCheck
{
    private GameObject window;

    public QuestWindow(QuestXml.Window windowsXml, Quest quest)
        : base(windowsXml, quest)
    {
        window = QuestManager.FindWindow(windowsXml.id);
    }

    public override void Start()
    {
        // isChecking keeps repeated Start calls from launching a second coroutine.
        if (isChecking)
            return;
        isChecking = true;
        QuestManager.instance.StartCoroutine(CheckWindow());
    }

    private IEnumerator CheckWindow()
    {
        // activeInHierarchy requires the window and all of its parents to be active.
        while (!window.activeInHierarchy)
            yield return new WaitForEndOfFrame();
        isComplete = true;
        Debug.Log("QUEST WINDOW: Opened " + window.name);
    }
}
