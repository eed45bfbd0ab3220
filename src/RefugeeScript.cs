using UnityEngine;

/// <summary>
/// A refugee in the village (tagged "refugee", walking about with a VillagerScript). When the
/// refugees go, EventHandler and DailyEvent remove each one by invoking Destruction by name.
/// </summary>
public class RefugeeScript : MonoBehaviour
{
    private void Destruction()
    {
        Destroy(gameObject);
    }
}
