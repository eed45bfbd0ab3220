/*
 * Defines a side-quest event that needs a particular Vlad choice dialogue and a passed event. On
 * finishing it fades out and hides a dentist sprite, unless one of its own choice dialogues has
 * been shown. Decision 0 spawns a headman.
 */
using UnityEngine;
using DG.Tweening;

public class VladThird : LocalEvent
{
    /// <summary>
    /// Sprite that FinishEvent fades out and deactivates.
    /// </summary>
    public SpriteRenderer dentist;
   
    public Material normalMat;

    public override string ClassSaveName
    {
        get
        {
            return "VladThird";
        }
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    /// <summary>
    /// 26 indexes EventHandler.allEvents; the dialogue check runs first, so HasHappened is reached
    /// only after it passes.
    /// </summary>
    public override bool IsPossible()
    {
        return base.IsPossible() &&
            Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/SecondSecondChoiceFinished") &&
            SerializedSingleton<EventHandler>.Instance.HasHappened(26);
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/VladThird", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        eventState = EventStates.PASSED;

        if (!noAction)
        {
            // When either choice dialogue has been shown the sprite stays. Otherwise its material
            // becomes normalMat, its alpha fades to 0 over 0.5 seconds, and it is deactivated once
            // the fade completes.
            if (!(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladThirdFirstChoiceFinished") ||
                Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladThirdSecondChoiceFinished")))
            {
                dentist.material = normalMat;
                dentist.DOFade(0f, 0.5f).OnComplete(() =>
                {
                    dentist.gameObject.SetActive(false);
                });
            }
        }
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(247, -24f, -8.5f);
                break;
        }
    }
}
