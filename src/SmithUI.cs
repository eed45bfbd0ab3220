using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel of the chosen worker: portrait, name, annoyance, the tool in hand, and the two
/// panels InterfaceHandler fills with the trait and modifier icons and with the books being read.
/// </summary>
public class SmithUI : MonoBehaviour
{
    public Transform modifierPanel;
    public Transform booksPanel;
    public Image smithEquipment;

    [SerializeField]
    private Image portrait;
    [SerializeField]
    private TMP_Text smithName;
    // One mark per point of annoyance (0 to 3); as many are shown as the worker has.
    [SerializeField]
    private List<GameObject> annoyanceMarks = new List<GameObject>();

    SmithScript smith;

    public void OpenSmith(SmithScript _smith)
    {
        smith = _smith;
        portrait.sprite = _smith.portrait;
        smithName.text = L.N(_smith.name);
        UpdateMood(_smith);
        UpdateEquipment(_smith);
    }

    /// <summary>
    /// Any worker reports its annoyance here; only the worker on the panel is shown.
    /// </summary>
    public void UpdateMood(SmithScript _smith)
    {
        if (_smith != smith)
        {
            return;
        }
        for (int i = 0; i < annoyanceMarks.Count; i++)
        {
            annoyanceMarks[i].SetActive(i < _smith.annoyance);
        }
    }

    public void UpdateEquipment(SmithScript _smith)
    {
        smithEquipment.sprite = _smith.equipment.texture;
    }
}
