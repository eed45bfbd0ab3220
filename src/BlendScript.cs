/*
 * Tints a SpriteRenderer by lerping a colour pair with DayNightHandler.Blend. The pair depends on
 * the current global modifier title, the Christmas flag, the cloud flag and whether an Animator is
 * present; animated objects also get Sun or EclipseMoon clips. Updates are throttled to every 0.05
 * seconds of unscaled time, so tinting continues while the time scale is 0.
 */
using UnityEngine;

public class BlendScript : MonoBehaviour
{
    public bool cloud;
    public Color dayColor;
    public Color nightColor;
    public Color rainDayColor;
    public Color rainNightColor;
    public Color eclipseColor;

    protected SpriteRenderer SR;
    private Animator anim;

    /// <summary>
    /// This counts down in unscaled seconds. It starts at 0, so the first Update recolours
    /// immediately.
    /// </summary>
    protected float updateTimer;

    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        updateTimer -= Time.unscaledDeltaTime;
        if (updateTimer <= 0)
        {
            switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
            {
                case GlobalTitles.LONGRAIN:
                    // Under LONGRAIN at Christmas, animated objects go fully transparent and
                    // others use the normal day/night pair. Outside Christmas, every object uses
                    // the rain pair.
                    if (Singleton<GameHandler>.Instance.IsChristmas())
                    {
                        if (anim != null)
                        {
                            SR.color = new Color(1, 1, 1, 0);
                        }
                        else
                        {
                            SR.color = Color.Lerp(dayColor, nightColor, SerializedSingleton<DayNightHandler>.Instance.Blend);
                        }

                    }
                    else
                    {
                        SR.color = Color.Lerp(rainDayColor, rainNightColor, SerializedSingleton<DayNightHandler>.Instance.Blend);
                    }

                    break;

                case GlobalTitles.WILDFIRE:
                    if (anim != null)
                    {
                        // Under WILDFIRE, animated objects play EclipseMoon only at Christmas but
                        // always take the rain colours. Non-animated objects use the day/night
                        // pair for clouds and the rain pair otherwise.
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            anim.Play("EclipseMoon");
                        }
                        SR.color = Color.Lerp(rainDayColor, rainNightColor, SerializedSingleton<DayNightHandler>.Instance.Blend);
                    }
                    else
                    {
                        if (cloud)
                        {
                            SR.color = Color.Lerp(dayColor, nightColor, SerializedSingleton<DayNightHandler>.Instance.Blend);
                        }
                        else
                        {
                            SR.color = Color.Lerp(rainDayColor, rainNightColor, SerializedSingleton<DayNightHandler>.Instance.Blend);
                        }
                    }
                    break;

                case GlobalTitles.ECLIPSE:
                    if (anim != null)
                    {
                        anim.Play("EclipseMoon");
                        SR.color = Color.Lerp(rainDayColor, rainNightColor, SerializedSingleton<DayNightHandler>.Instance.Blend);
                    }
                    else
                    {
                        if (cloud)
                        {
                            SR.color = Color.Lerp(dayColor, nightColor, SerializedSingleton<DayNightHandler>.Instance.Blend);
                        }
                        else
                        {
                            // eclipseColor is applied only when it differs from both opaque black
                            // and transparent black. Otherwise the rain pair is used.
                            if (eclipseColor != new Color(0, 0, 0) && eclipseColor != new Color(0, 0, 0, 0))
                            {
                                SR.color = eclipseColor;
                            }
                            else
                            {
                                SR.color = Color.Lerp(rainDayColor, rainNightColor, SerializedSingleton<DayNightHandler>.Instance.Blend);
                            }
                        }
                    }
                    break;
                default:
                    // Only objects whose name contains "Sun" and that have an Animator replay the
                    // Sun clip here.
                    if (this.gameObject.name.Contains("Sun") && anim != null)
                    {
                        anim.Play("Sun");
                    }
                    // Color.Lerp clamps Blend to 0..1, so 0 gives dayColor, 1 gives nightColor,
                    // and 0.5 gives their midpoint.
                    SR.color = Color.Lerp(dayColor, nightColor, SerializedSingleton<DayNightHandler>.Instance.Blend);
                    break;
            }
            // At 0.05 s this allows at most 20 recolours per second.
            updateTimer = 0.05f;
        }
    }
}
