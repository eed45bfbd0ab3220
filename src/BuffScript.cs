/*
 * Plays a buff or debuff animation on this object's sprite and hides the sprite two seconds later.
 * Both entry points share one hiding coroutine, which picks real-time or scaled waiting.
 */
using UnityEngine.Assertions;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.Serialization;

public class BuffScript : MonoBehaviour
{
    private SpriteRenderer SR;
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }
    public void PlayBuff()
    {
        // Components are fetched here as well as in Start, because this method can be called
        // before Start has run.
        if (SR == null)
        {
            SR = GetComponent<SpriteRenderer>();
        }
        SR.enabled = true;
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        anim.Play("BuffEffect");
        StartCoroutine(Disable(2f));
    }
    public void PlayDebuff()
    {
        if (SR == null)
        {
            SR = GetComponent<SpriteRenderer>();
        }
        SR.enabled = true;
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        anim.Play("DebuffEffect");
        StartCoroutine(Disable(2f));
    }
    IEnumerator Disable(float _time)
    {
        // The clock is chosen once, when the coroutine starts: real time while a dialogue is open,
        // scaled game time otherwise.
        if (Singleton<GameHandler>.Instance.IsDialogueOpen())
        {
            yield return new WaitForSecondsRealtime(_time);
        }
        else
        {
            yield return new WaitForSeconds(_time);
        }
        SR.enabled = false;
    }
}
