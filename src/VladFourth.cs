/*
 * Defines a side-quest event that follows the third Vlad event and fades out a dentist sprite when
 * it finishes. IsPossible needs one of two earlier choice dialogues and a passed event.
 * FinishEvent marks the event passed and, unless noAction is set, hides the sprite when neither of
 * this event's choice dialogues has been shown.
 */
using UnityEngine;
using DG.Tweening;

public class VladFourth : LocalEvent
{
    /// <summary>
    /// Sprite that FinishEvent fades out and deactivates.
    /// </summary>
    public SpriteRenderer dentist;

    /// <summary>
    /// Swapped onto the sprite before the fade when assigned; the swap is skipped when null.
    /// </summary>
    public Material normalMat;

    public override string ClassSaveName
    {
        get
        {
            return "VladFourth";
        }
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override bool IsPossible()
    {
        if (base.IsPossible())
        {
            // Either dialogue qualifies; the result then rests on whether the event at position 72
            // of allEvents has passed.
            if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladThirdFirstChoiceFinished") ||
                Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladThirdSecondChoiceFinished"))
            {
                return SerializedSingleton<EventHandler>.Instance.HasHappened(72);
            }
        }

        return false;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/VladFourth", this);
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
            // The sprite is kept when either choice dialogue has been shown.
            if (!(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladFourthFirstChoiceFinished") ||
                Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladFourthSecondChoiceFinished")))
            {
                if (normalMat != null)
                    dentist.material = normalMat;

                // DOTween fades the alpha to 0 over 0.5 seconds, and the object is deactivated
                // only once the tween completes.
                dentist.DOFade(0f, 0.5f).OnComplete(()=> 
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(249, -24f, -8.5f);
                break;
        }
    }
}
