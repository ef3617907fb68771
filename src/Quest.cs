/*
 * Holds one quest as a dictionary of named steps and tracks which step is current. The constructor
 * builds the steps from QuestXml and restores the saved step from CharPrefs under the key "Quest:
 * " plus title. It also schedules end-of-frame coroutines on QuestManager that load completion
 * dependencies, register the quest as active and check availability. Advance moves between steps:
 * it swaps the current step, saves the new step id and then reports completion or asks the manager
 * to recheck availability. The step ids "#start" and "#end" and the targets "#close" and "#undef"
 * have special handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Quest
{
    public string npc;
    public string title;
    public List<QuestComplete> dependency;
    public bool isActive = false;
    public bool custom = false;
    protected QuestStep currentStep;
    public bool saveProgress;

    protected Dictionary<string, QuestStep> steps = new Dictionary<string, QuestStep>();

    public Quest(QuestXml questXml, bool custom = false)
    {
        this.custom = custom;
        Debug.Log("QUEST: Loading " + questXml.title);
        QuestManager manager = QuestManager.instance;

        // A null or empty stored value is treated as a fresh quest, a step id as one in progress,
        // and "#end" as finished.
        string qStep = CharPrefs.Current().GetString("Quest: " + questXml.title);
        // A finished quest skips building its steps and dependencies and gets only the end step
        // below; npc and title are left unset.
        if (qStep != "#end")
        {
            npc = questXml.npc;
            title = questXml.title;

            // Dependencies are loaded only for a fresh quest, one frame later through
            // LoadDependencies.
            if (questXml.completes != null && string.IsNullOrEmpty(qStep))
                manager.StartCoroutine(LoadDependencies(questXml.completes));

            if (questXml.steps != null)
            {
                foreach (QuestXml.Step step in questXml.steps)
                    step.Create(this);
            }
            else
                Debug.LogWarning("QUEST: No steps in quest " + questXml.title);
        }

        // Every quest gets an end step, so a stored "#end" always resolves and IsComplete can
        // match it.
        if (!steps.ContainsKey("#end"))
            steps["#end"] = QuestStep.CreateEnd(this);

        if (string.IsNullOrEmpty(qStep))
        {
            // A fresh quest must define a "#start" step, because the dictionary indexer throws if
            // it is missing. Progress is saved unless the XML marks the quest nojournal.
            currentStep = steps["#start"];

            if (questXml.nojournal == null)
                saveProgress = true;
        }
        else
        {
            // An unknown stored id falls back to "#start" instead of failing.
            if (!steps.TryGetValue(qStep, out currentStep))
            {
                Debug.LogWarning("QUEST: Attempted to set invalid step " + qStep + "; restarting quest " + questXml.title);
                currentStep = steps["#start"];
            }

            // A restored step does not replay its intro; ShowPersists redisplays what it keeps on
            // screen.
            currentStep.showIntro = false;

            if (qStep != "#end")
            {
                saveProgress = (questXml.nojournal == null);
                // An in-progress quest is started one frame later by LoadActive, which sets
                // isActive so the availability check skips it.
                manager.StartCoroutine(LoadActive());
            }
            currentStep.ShowPersists();

            Debug.Log("QUEST: Loading quest " + questXml.title + " step to " + qStep);
        }

        CheckAvailable();
    }

    public string StepID
    {
        get { return currentStep.id; }
    }
    
    public void CreateStep(QuestXml.Step stepXml)
    {
        // The first step with a given id wins; later duplicates are only logged.
        if (!steps.ContainsKey(stepXml.id))
            steps[stepXml.id] = new QuestStep(stepXml, this);
        else
            Debug.LogWarning("QUEST: Duplicate step " + stepXml.id + " in quest " + title);
    }

    private IEnumerator LoadActive()
    {
        yield return new WaitForEndOfFrame();
        // The quest registers with the manager only when the journal is allowed, but saving is
        // then turned on in every case before the current step starts.
        if (saveProgress)
            QuestManager.instance.AddActiveQuest(this);
        saveProgress = true;
        Start();
    }

    public void OnDestroy()
    {
        // dependency is still null when LoadDependencies never ran, as for restored or finished
        // quests.
        if (dependency != null)
        {
            foreach (QuestComplete depends in dependency)
                depends.OnDestroy();
        }
        foreach (KeyValuePair<string, QuestStep> step in steps)
            step.Value.OnDestroy();
    }

    public void CheckAvailable()
    {
        QuestManager.instance.StartCoroutine(_CheckAvailable());
    }

    private IEnumerator _CheckAvailable()
    {
        // Two end-of-frame waits make this run after the one-frame LoadDependencies and LoadActive
        // coroutines that the constructor started in the same frame, so a restored quest is
        // already active and skipped.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (!isActive && QuestManager.instance.QuestAvailable(this))
        {
            Start();
            if (dependency != null)
            {
                foreach (QuestComplete depends in dependency)
                    depends.Activate();
            }
        }
    }

    private IEnumerator LoadDependencies(QuestXml.Complete[] completes)
    {
        yield return new WaitForEndOfFrame();
        dependency = new List<QuestComplete>();
        foreach (QuestXml.Complete complete in completes)
            dependency.Add(QuestComplete.Create(complete, this));
        foreach (QuestComplete depends in dependency)
            depends.Start();
    }

    public void Save()
    {
        // Only the current step id is stored; on reload the constructor resumes from it.
        CharPrefs.Current().SetString("Quest: " + title, currentStep.id);
        CharPrefs.Current().Save();
    }

    public string GetTitle()
    {
        return T.translate(Helper.ParseEnum<SheetTitle>(npc), title);
    }

    public void CreateInfo(GameObject parent = null)
    {
        currentStep.CreateInfo(parent);
    }

    public bool Verify()
    {
        return currentStep.Verify();
    }

    public void Start()
    {
        isActive = true;
        currentStep.Start();
    }

    public void Activate()
    {
        currentStep.Activate();
    }

    public void Advance(string to)
    {
        // Empty targets are rejected before anything is cleared.
        if (string.IsNullOrEmpty(to))
        {
            Debug.LogWarning("QUEST: Advancing " + title + " to step (null)");
            return;
        }
        if (StepID == to)
            Debug.LogWarning("QUEST: Advancing " + title + " to identical step " + to);

        QuestManager manager = QuestManager.instance;
        bool close = (to == "#close");

        // Prefabs are cleared for every non-empty target, including "#close".
        manager.ClearPrefabs();
        // Example: with "#close", an open panel and this quest current, the panel closes and the
        // step stays unchanged; with the panel shut the method returns at once. Any other target
        // falls through, even while the window is open.
        if (manager.WindowOpen() || close)
        {
            if (!manager.WindowOpen())
                return;
            if (close)
            {
                if (manager.currentQuest == this)
                {
                    Debug.Log("QUEST: Closing " + title);
                    manager.ClosePanel();
                }
                return;
            }
        }

        if (steps.ContainsKey(to))
        {
            // The old step drops its persistent display before the new one starts.
            currentStep.ClearPersist();
            currentStep = steps[to];
            currentStep.Start();
            Analytics.LogEvent(title+" @ "+StepID);

            // The new step is fully activated only when this quest owns the panel and the manager
            // is not closing it; otherwise only its persistent parts are shown.
            if (!manager.closeWindow && manager.currentQuest == this)
                currentStep.Activate();
            else
                currentStep.ShowPersists();
        }
        else if (to != "#undef")
            Debug.LogWarning("QUEST: Cannot advance " + title + " to " + to);

        if (saveProgress)
            Save();

        // Reaching "#end" hands the quest to CompleteQuest; any other target makes the manager
        // recheck which quests are available.
        if (to == "#end")
            manager.CompleteQuest(this);
        else
            manager.CheckAvailable();
    }

    public bool IsComplete()
    {
        return StepComplete("#end");
    }

    /// <summary>
    /// Compares ids only, so this is true while that step is current, not after the quest has moved
    /// past it.
    /// </summary>
    public bool StepComplete(string id)
    {
        return (currentStep.id == id);
    }
}
