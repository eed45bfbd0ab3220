using UnityEngine;


public class SunScript : MonoBehaviour
{
    Light light;
    // Start is called before the first frame update
    void Start()
    {
        light = GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton<GameHandler>.Instance.IsChristmas() && SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == global::GlobalTitles.WILDFIRE || SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.ECLIPSE)
            light.intensity = 0.25f * (1 - SerializedSingleton<DayNightHandler>.Instance.Blend);
        else
            light.intensity = 1.25f * (1 - SerializedSingleton<DayNightHandler>.Instance.Blend);
    }
}
