/*
 * Provides a draggable slot that shows one Equipment item. SetEquipment binds the item, sets its
 * icon on the first child and caches the parent WorkerEquipmentUI. OnBeginDrag creates a ghost
 * image on the canvas, OnDrag moves it to the pointer, and OnEndDrag destroys it and passes this
 * slot and the event to InterfaceHandler.OnDropEquipment. Because the ghost is assigned in
 * OnBeginDrag, these calls rely on that order.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ES3Serializable]
public class EquipmentChoiceUI : MonoBehaviour
{
	public Equipment tool;

	public WorkerEquipmentUI workerEquipmentList;

	[SerializeField]
	private Canvas canvas;

	[SerializeField]
	private Image instrumentDrag;

	[SerializeField]
	private Image instrumentDragPrefab;

	private void Start()
	{
		// If no object has that name, GetComponent on null throws, and the catch keeps the canvas
		// assigned in the inspector.
		try
		{
			canvas = GameObject.Find("ResourcesCanvas").GetComponent<Canvas>();
		}
		catch
		{
		}
	}

	public void Chosen()
	{
		// Nothing stops the count going below zero here; InterfaceHandler is given the changed
		// item.
		tool.count--;
		SerializedSingleton<InterfaceHandler>.Instance.ChangeToolAmount(tool);
	}

	public void SetEquipment(Equipment _tool)
	{
		tool = _tool;
		transform.GetChild(0).GetComponent<Image>().sprite = _tool.texture;
		workerEquipmentList = transform.parent.GetComponent<WorkerEquipmentUI>();
	}

	public void OnDrag(BaseEventData data)
	{
		// Cleared on every drag frame while the pointer moves.
		Singleton<GameHandler>.Instance.uiHover = false;
		PointerEventData obj = (PointerEventData)(object)data;
		// Converts the pointer's screen position to a local point on the canvas and back to world
		// space, so the ghost follows the pointer under the canvas camera.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, obj.position, canvas.worldCamera, out var localPoint);
		instrumentDrag.transform.position = canvas.transform.TransformPoint(localPoint);
	}

	public void OnBeginDrag(BaseEventData data)
	{
		instrumentDrag = UnityEngine.Object.Instantiate(instrumentDragPrefab, canvas.transform);
		instrumentDrag.transform.GetChild(0).GetComponent<Image>().sprite = tool.texture;
	}

	public void OnEndDrag(BaseEventData data)
	{
		UnityEngine.Object.Destroy(instrumentDrag.gameObject);
		// The ghost is destroyed before the drop is handled.
		SerializedSingleton<InterfaceHandler>.Instance.OnDropEquipment(this, data);
	}

	public override string ToString()
	{
		return tool.ToString();
	}
}
