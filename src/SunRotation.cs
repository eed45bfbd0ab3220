/*
 * Moves the object on an ellipse, 5.5 wide and 4 high around y −3.5, one lap per 3000 timer units;
 * type 0 is half a lap ahead.
 */
using UnityEngine;


public class SunRotation : MonoBehaviour
{
    public int type;
    void Update()
    {
        transform.localPosition = new Vector3(5.5f * Mathf.Sin(Mathf.Deg2Rad * ((type == 0 ? 180 : 0) + 360f * SerializedSingleton<DayNightHandler>.Instance.Timer / 3000f)), -3.5f + 4 * Mathf.Cos(Mathf.Deg2Rad * ((type == 0 ? 180 : 0) + 360f * SerializedSingleton<DayNightHandler>.Instance.Timer / 3000f)), transform.localPosition.z);
    }
}
