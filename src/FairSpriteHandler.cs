/*
 * Gives its object the current faction's look from FactionScript: a sprite when there is no
 * Animator, otherwise an animation state name that Update plays every frame. The choice is made
 * once, at the end of the first frame.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using DG.Tweening;

public class FairSpriteHandler : SerializedMonoBehaviour
{
    public Dictionary<FactionsEnum, string> factionAnimations;
    public Dictionary<FactionsEnum, Sprite> factionSprites;

    private Animator anim;
    private string animName;
    private Sprite thisSprite;

    private void Start()
    {
        StartCoroutine(AnimSetter());
    }

    private IEnumerator AnimSetter()
    {
        // Puts off the lookup until the end of the first frame instead of doing it in Start.
        yield return new WaitForEndOfFrame();
        anim = GetComponent<Animator>();
        if (anim == null)
        {
            if (factionSprites.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out thisSprite))
            {
                GetComponent<SpriteRenderer>().sprite = thisSprite;
            }
        }
        else
        {
            // If the faction has no entry, TryGetValue sets animName to null.
            factionAnimations.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out animName);
        }
    }

    private void Update()
    {
        // anim stays null until the coroutine runs, so nothing plays before then.
        if (anim != null)
        {
            anim.Play(animName);
        }
    }
}
