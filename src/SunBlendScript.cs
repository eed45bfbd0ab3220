/*
 * Tints this sprite by blending between a day colour and a night colour using the day-night
 * handler's sunset blend, recomputed roughly every 0.05 seconds instead of every frame. The
 * current global modifier picks the colour pair: wildfire and eclipse use the rain pair, long rain
 * uses it unless the Christmas check is true, and any other title uses the plain day and night
 * pair.
 */
using UnityEngine;


/// <summary>
/// ExecuteAlways makes Start and Update run in edit mode as well as in play mode.
/// </summary>
[ExecuteAlways]
public class SunBlendScript : BlendScript
{
    // Start is called before the first frame update
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the refresh running while Time.timeScale is zero.
        updateTimer -= Time.unscaledDeltaTime;
        if (updateTimer <= 0)
        {
            switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
            {
                case global::GlobalTitles.LONGRAIN:
                    if(Singleton<GameHandler>.Instance.IsChristmas())
                        SR.color = Color.Lerp(dayColor, nightColor, SerializedSingleton<DayNightHandler>.Instance.SunsetBlend);
                    else
                        SR.color = Color.Lerp(rainDayColor, rainNightColor, SerializedSingleton<DayNightHandler>.Instance.SunsetBlend);
                    break;
                case global::GlobalTitles.WILDFIRE:
                    SR.color = Color.Lerp(rainDayColor, rainNightColor, SerializedSingleton<DayNightHandler>.Instance.SunsetBlend);
                    break;
                case global::GlobalTitles.ECLIPSE:
                    SR.color = Color.Lerp(rainDayColor, rainNightColor, SerializedSingleton<DayNightHandler>.Instance.SunsetBlend);
                    break;
                default:
                    SR.color = Color.Lerp(dayColor, nightColor, SerializedSingleton<DayNightHandler>.Instance.SunsetBlend);
                    break;
            }
            // The timer is reset rather than added to, so each refresh waits at least 0.05
            // seconds, at most about 20 per second.
            updateTimer = 0.05f;
        }
    }
}
