/*
 * Plays one of two animation states on its object, chosen once at the end of the first frame from
 * the FrenchOrder plot choice in PlotHandler.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class FairTwoSpriteHandler : SerializedMonoBehaviour
{
    /// <summary>
    /// Needs at least two entries: index 1 for a positive FrenchOrder choice, index 0 otherwise.
    /// </summary>
    public List<string> factionAnimations;

    private Animator anim;
    private string animName;
    private Sprite thisSprite;

    private void Start()
    {
        StartCoroutine(AnimSetter());
    }

    private IEnumerator AnimSetter()
    {
        yield return new WaitForEndOfFrame();
        anim = GetComponent<Animator>();
        if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder"))
        {
            animName = factionAnimations[1];
        }
        else
        {
            animName = factionAnimations[0];
        }
    }

    private void Update()
    {
        // Only the coroutine sets anim, so playback starts after the first frame.
        if (anim != null)
        {
            anim.Play(animName);
        }
    }
}
