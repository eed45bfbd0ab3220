/*
 * Switches the torch's Animator between playingAnimation and defaultAnimation each frame,
 * depending on whether the day-night Blend exceeds 0.5.
 */
using UnityEngine;

public class TorchScript : MonoBehaviour
{
    Animator anim;
    public string playingAnimation = "TorchAnimation";
    public string defaultAnimation = "TorchIdle";
    private float timer;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (SerializedSingleton<DayNightHandler>.Instance.Blend > 0.5f)
            anim.Play(playingAnimation);
        else
            anim.Play(defaultAnimation);
    }
}
