using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The patience bar of a customer, on the world canvas: it follows the customer on screen and is
/// filled with the share of waiting time left. NPCScript makes it in Start and destroys it when the
/// customer leaves.
/// </summary>
public class NpcProgressUI : MonoBehaviour
{
    [SerializeField]
    private NPCScript npc;
    [SerializeField]
    private Image filler;

    public void Initialize(NPCScript _npc)
    {
        npc = _npc;
    }

    void LateUpdate()
    {
        if (npc != null)
        {
            transform.position = Camera.main.WorldToScreenPoint(npc.transform.position);
            filler.fillAmount = npc.GetTime();
        }
    }
}
