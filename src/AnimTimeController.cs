/*
 * Keeps this object's Animator running on unscaled time while GameHandler reports an open
 * dialogue, and on normal time otherwise. Outside a dialogue it also sets the particle system's
 * simulation speed from the current time scale.
 */
using UnityEngine;

public class AnimTimeController : MonoBehaviour
{
    Animator anim;
    ParticleSystem particles;
    ParticleSystem.MainModule main;

    void Start()
    {
        anim = GetComponent<Animator>();
        try
        {
            particles = GetComponent<ParticleSystem>();
            // If the object has no ParticleSystem, reading .main throws; the empty catch then
            // leaves particles null, and Update checks for that before using it.
            main = particles.main;
        }
        catch { }
    }

    void Update()
    {
        if(Singleton<GameHandler>.Instance.IsDialogueOpen())
        {
            if(anim != null)
            {
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                return;
            }
        }
        else
        {
            if(anim != null)
            {
                anim.updateMode = AnimatorUpdateMode.Normal;
            }
            if(particles != null)
            {
                // Above time scale 1, particles simulate at half the time scale (for example, 4
                // gives 2). At or below 1 they are pinned to 1.
                if(Time.timeScale > 1)
                {
                    main.simulationSpeed = Time.timeScale * 0.5f;
                    return;
                }
                main.simulationSpeed = 1;
            }
        }
    }
}
