/*
 * Shows one SmithScript as a card: portrait, name, and one slot per entry in its
 * preferredEquipment. SetWorker must run before the other methods, because each of them reads
 * worker. Every change rebuilds the slots the same way: hide all of them, then re-enable and fill
 * the first Count, so equipmentList needs at least as many slots as the worker has preferred
 * equipment. Removals go through GameHandler and then notify InterfaceHandler.
 */
using Sirenix.Serialization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[ES3Serializable]
public class WorkerEquipmentUI : MonoBehaviour
{
    public SmithScript worker;

    [SerializeField] private Image portrait;
    [SerializeField] private Image contour;
    [SerializeField] private TMP_Text workerText;

    [SerializeField] private List<CanvasGroup> equipmentList;

    public void SetWorker(SmithScript _worker)
    {
        worker = _worker;

        portrait.sprite = worker.portrait;
        workerText.text = L.N(worker.name);

        foreach (CanvasGroup equipment in equipmentList)
        {
            equipment.gameObject.SetActive(false);
        }

        // Slot i shows preferredEquipment[i]. More equipment than slots throws an index error
        // here.
        for (int i = 0; i < worker.preferredEquipment.Count; i++)
        {
            equipmentList[i].gameObject.SetActive(true);

            equipmentList[i].alpha = 1;
            equipmentList[i].GetComponent<EquipmentChoiceUI>().SetEquipment(worker.preferredEquipment[i]);
        }
    }

    public List<CanvasGroup> GetEquipmentList()
    {
        return equipmentList;
    }

    public void SetEquipment(InstrumentChoiceUI _instrument)
    {
        Equipment newEquipment = _instrument.tool;

        // An item is rejected when the worker already has one with the same title, and Chosen is
        // not called. Empty titles never count as duplicates. For example, with "Hammer" equipped,
        // choosing "Hammer" again returns here.
        if (worker.preferredEquipment.Find(e => (e.title == newEquipment.title) && (e.title != "")) != null)
        {
            return;
        }

        // Chosen runs only for accepted items, and before the worker receives the equipment.
        _instrument.Chosen();
        worker.SetEquipment(newEquipment);

        foreach (CanvasGroup equipment in equipmentList)
        {
            equipment.gameObject.SetActive(false);
        }

        for (int i = 0; i < worker.preferredEquipment.Count; i++)
        {
            equipmentList[i].gameObject.SetActive(true);
            equipmentList[i].alpha = 1;
            equipmentList[i].GetComponent<EquipmentChoiceUI>().SetEquipment(worker.preferredEquipment[i]);
        }
    }

    public void SetEquipment(EquipmentChoiceUI _instrument)
    {
        // This mirrors the InstrumentChoiceUI overload for a choice that comes from an equipment
        // slot.
        Equipment newEquipment = _instrument.tool;

        if (worker.preferredEquipment.Find(e => (e.title == newEquipment.title) && (e.title != "")) != null)
        {
            return;
        }

        _instrument.Chosen();
        worker.SetEquipment(newEquipment);

        foreach (CanvasGroup equipment in equipmentList)
        {
            equipment.gameObject.SetActive(false);
        }

        for (int i = 0; i < worker.preferredEquipment.Count; i++)
        {
            equipmentList[i].gameObject.SetActive(true);

            equipmentList[i].alpha = 1;
            equipmentList[i].GetComponent<EquipmentChoiceUI>().SetEquipment(worker.preferredEquipment[i]);
        }
    }

    public void UpdateEquipment()
    {
        worker.UpdateEquipment();
    }

    /// <summary>
    /// A call with only an ID picks this overload over the one with a default parameter. Either
    /// way, _dontRemove ends up false.
    /// </summary>
    public void RemoveEquipment(int _ID) { RemoveEquipment(_ID, false); }

    public void RemoveEquipment(Equipment _tool, bool _dontRemove = false)
    {
        try
        {
            Singleton<GameHandler>.Instance.RemoveEquipment(_tool, worker, _dontRemove);

            foreach (CanvasGroup equipment in equipmentList)
            {
                equipment.gameObject.SetActive(false);
            }

            // Unlike the add paths, these slots do not have their alpha reset to 1.
            for (int i = 0; i < worker.preferredEquipment.Count; i++)
            {
                equipmentList[i].gameObject.SetActive(true);

                equipmentList[i].GetComponent<EquipmentChoiceUI>().SetEquipment(worker.preferredEquipment[i]);
            }

            SerializedSingleton<InterfaceHandler>.Instance.UpdateEquipment();
        }

        catch(System.Exception ex)
        {
            Debug.LogError($"There is no equipment with {_tool.title} title for {worker.name} worker");
            Debug.LogError(ex.ToString());
        }
    }

    public void RemoveEquipment(int _ID, bool _dontRemove = false)
    {
        try
        {
            // _ID is an index into preferredEquipment. An out-of-range index throws and is caught
            // below.
            Singleton<GameHandler>.Instance.RemoveEquipment(worker.preferredEquipment[_ID], worker, _dontRemove);

            foreach (CanvasGroup equipment in equipmentList)
            {
                equipment.gameObject.SetActive(false);
            }

            for (int i = 0; i < worker.preferredEquipment.Count; i++)
            {
                equipmentList[i].gameObject.SetActive(true);

                equipmentList[i].GetComponent<EquipmentChoiceUI>().SetEquipment(worker.preferredEquipment[i]);
            }

            SerializedSingleton<InterfaceHandler>.Instance.UpdateEquipment();
        }

        catch(System.Exception ex)
        {
            Debug.LogError($"There is no equipment with {_ID} ID for {worker.name} worker");
            Debug.LogError(ex.ToString());
        }
    }

    public void ButtonPressed()
    {
        // Passes this card's worker to InterfaceHandler as the selected worker.
        SerializedSingleton<InterfaceHandler>.Instance.SetWorker(worker);
    }

    public void SetChosen()
    {
        // The contour is the selection highlight; SetDefault hides it again.
        contour.gameObject.SetActive(true);
    }

    public void SetDefault()
    {
        contour.gameObject.SetActive(false);
    }
}
