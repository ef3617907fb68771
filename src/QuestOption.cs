/*
 * Models one choice or trigger inside a quest step: a target step id plus a list of
 * QuestOptionNode actions that must all verify before the option fires. An option with text fills
 * a button on the open quest window. An option without text acts directly: it runs its actions and
 * advances the quest one frame later through a manager-wide gate. QuestOptionAuto and
 * QuestOptionFail run polling coroutines on QuestManager that fire without player input. The first
 * advances to its auto step once its actions verify; the second goes to its fail step as soon as a
 * check fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestOption
{
    protected string text;
    protected string to;
    protected Quest quest;
    protected List<QuestOptionNode> actions = new List<QuestOptionNode>();

    public QuestOption(string to, Quest quest)
    {
        this.to = to;
        this.quest = quest;
    }

    public QuestOption(QuestXml.Option optionsXml, Quest quest)
    {
        text = optionsXml.text;
        this.quest = quest;

        // When auto is set, to stays null here, and QuestOptionAuto and QuestOptionFail assign it
        // from auto.
        if (string.IsNullOrEmpty(optionsXml.auto))
            to = optionsXml.to;
        if (optionsXml.nodes != null)
        {
            foreach (QuestXml.NodeOption action in optionsXml.nodes)
                AddAction(action.Create(quest));
        }
    }

    protected void AddAction(QuestOptionNode action)
    {
        // Null results from node creation are dropped, so every entry in actions is non-null.
        if (action != null)
            actions.Add(action);
    }

    public virtual void Start()
    {
        foreach (QuestOptionNode action in actions)
            action.Start();
    }

    public virtual void OnDestroy()
    {
        foreach (QuestOptionNode action in actions)
            action.OnDestroy();

    }
    public bool ActivateButton()
    {
        QuestManager manager = QuestManager.instance;
        if (!string.IsNullOrEmpty(text))
        {
            if (manager.showWindow)
            {
                // Each shown option takes the next button slot and advances optionIndex, so
                // manager.options must hold a button for every text option shown.
                GameObject optionObj = manager.options[manager.optionIndex++];
                optionObj.SetActive(true);
                QuestOptionMessage opt = optionObj.GetComponent<QuestOptionMessage>();
                opt.label.text = T.UI(text);
                opt.quest = quest;
                opt.option = this;
                opt.to = to;
                UIButtonMessage msg = optionObj.GetComponent<UIButtonMessage>();
                msg.target = optionObj;
                // The quest is not advanced here; clicking the button calls AdvanceQuest on a
                // component of the same button object, which gets the stored target.
                msg.functionName = "AdvanceQuest";
            }
            // Returning true tells Activate that a button handles this option, so nothing advances
            // yet.
            return true;
        }
        // Text-less options act immediately, and only while the window is shown.
        return !manager.showWindow;
    }

    public virtual bool ActivateActions()
    {
        // Actions run only when all of them verify; the result is returned so Activate can decide
        // whether to advance.
        bool verified = Verify();
        if (verified)
        {
            foreach (QuestOptionNode action in actions)
                action.Activate();
        }
        return verified;
    }

    public virtual void Activate()
    {
        // Advances only for an option without text while the window is shown, and only after all
        // actions verified and ran.
        if(!ActivateButton() && ActivateActions())
            AdvanceQuest(to);
    }

    public bool Verify()
    {
        bool verified = true;
        // &= still calls every action's Verify after one fails, so the side effects of each check
        // happen; an empty list verifies as true.
        foreach (QuestOptionNode action in actions)
            verified &= action.Verify();
        return verified;
    }

    protected void AdvanceQuest(string to)
    {
        QuestManager manager = QuestManager.instance;
        // activateOptions acts as a one-frame gate: the first option to fire in a frame clears it,
        // and any others that fire before the frame ends are ignored.
        if (manager.activateOptions)
            manager.StartCoroutine(_AdvanceQuest(to));
    }

    private IEnumerator _AdvanceQuest(string to)
    {
        QuestManager manager = QuestManager.instance;
        manager.activateOptions = false;
        yield return new WaitForEndOfFrame();
        manager.activateOptions = true;
        quest.Advance(to);
    }
}

public class QuestOptionAuto : QuestOption
{
    /// <summary>
    /// True while no polling coroutine runs: AutoActivate clears it on start and sets it again when
    /// it ends. This stops Start from launching a second coroutine, and ActivateActions refuses
    /// while it is set.
    /// </summary>
    private bool autoActivate;
    private float startDelay;
    private float checkDelay;
    private float endDelay;

    public QuestOptionAuto(QuestXml.Option optionsXml, Quest quest)
        : base(optionsXml, quest)
    {
        to = optionsXml.auto;
        if (string.IsNullOrEmpty(to))
            Debug.LogWarning("QUEST AUTO: invalid step to (null)");

        startDelay = optionsXml.start;
        checkDelay = optionsXml.check;
        endDelay = optionsXml.end;
        autoActivate = true;
    }

    public override void Start()
    {
        base.Start();
        if (autoActivate)
            QuestManager.instance.StartCoroutine(AutoActivate());
    }

    public override bool ActivateActions()
    {
        if (autoActivate)
            return false;
        return base.ActivateActions();
    }

    private IEnumerator AutoActivate()
    {
        string step = quest.StepID;
        autoActivate = false;
        yield return new WaitForEndOfFrame();

        // Example: start 1, check 0.5 and end 2 wait one second, then poll twice a second until
        // the actions verify, no window is open and the player is alive, then wait two more
        // seconds.
        yield return new WaitForSeconds(startDelay);

        while (!Verify() || QuestManager.instance.WindowOpen() || QuestManager.instance.health.IsDead())
        {
            yield return new WaitForSeconds(checkDelay);
            // Leaving the step ends the coroutine and resets the flag, so a later Start can poll
            // again.
            if (quest.StepID != step)
            {
                autoActivate = true;
                yield break;
            }
        }

        yield return new WaitForSeconds(endDelay);

        // After the end delay, the window and death conditions are checked again each frame, but
        // Verify is not.
        while (QuestManager.instance.WindowOpen() || QuestManager.instance.health.IsDead())
            yield return new WaitForEndOfFrame();

        // Actions run and the quest advances directly, bypassing the activateOptions gate in
        // AdvanceQuest.
        if (quest.StepID == step)
        {
            foreach (QuestOptionNode action in actions)
                action.Activate();
            autoActivate = true;
            quest.Advance(to);
        }
    }
}

/// <summary>
/// Watches its actions while no window is open and sends the quest to the fail step the first time
/// they stop verifying; with an auto target it instead advances there once they verify.
/// </summary>
public class QuestOptionFail : QuestOption
{
    // Step to advance to on a failed check
    protected string fail;
    // If true, auto advance like QuestOptionAuto
    protected bool autoAdvance;
    protected float checkDelay;
    protected bool autoActivate;

    public QuestOptionFail(QuestXml.Option optionsXml, Quest quest)
        : base(optionsXml, quest)
    {
        if (!string.IsNullOrEmpty(optionsXml.auto))
        {
            to = optionsXml.auto;
            autoAdvance = true;
        }
        fail = optionsXml.fail;
        checkDelay = optionsXml.check;
        autoActivate = true;
    }

    public override void Start()
    {
        base.Start();
        if (autoActivate)
            QuestManager.instance.StartCoroutine(AutoActivate());
    }

    public override void Activate()
    {
        // Unlike the base class, an option without a target never advances manually.
        if (!ActivateButton() && ActivateActions() && !string.IsNullOrEmpty(to))
            AdvanceQuest(to);
    }

    public override bool ActivateActions()
    {
        if (autoActivate)
            return false;
        return base.ActivateActions();
    }

    private IEnumerator AutoActivate()
    {
        string step = quest.StepID;
        autoActivate = false;

        yield return new WaitForEndOfFrame();

        while(true)
        {
            if (quest.StepID != step)
            {
                autoActivate = true;
                yield break;
            }
            // While a quest window is open nothing is checked, and the loop just waits another
            // checkDelay.
            if (!QuestManager.instance.WindowOpen())
            {
                // A failed check leaves the loop for the fail step; a passed check without
                // autoAdvance keeps polling.
                bool verified = Verify();
                if (verified)
                {
                    // Verify runs action code that can have side effects, so the step is checked
                    // again before advancing.
                    if (quest.StepID != step)
                    {
                        autoActivate = true;
                        yield break;
                    }
                    if (autoAdvance)
                    {
                        foreach (QuestOptionNode action in actions)
                            action.Activate();
                        autoActivate = true;
                        quest.Advance(to);
                        yield break;
                    }
                }
                else
                    break;
            }
            yield return new WaitForSeconds(checkDelay);
        }
        autoActivate = true;
        // The fail step goes through AdvanceQuest, so it is subject to the one-frame
        // activateOptions gate.
        AdvanceQuest(fail);
    }
}
