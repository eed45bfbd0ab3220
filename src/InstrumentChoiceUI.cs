/*
 * Shows one Equipment item as a list entry with an icon, title and count; counts above 900 appear
 * as "∞". ButtonPressed hands the item to InterfaceHandler.SetEquipment, and SetChosen and
 * SetDefault swap the background sprite. Dragging works as in the equipment slot, with the
 * background highlighted for the length of the drag. Chosen uses up one unit, and once the count
 * reaches zero or below the entry unregisters from InterfaceHandler and destroys itself.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ES3Serializable]
public class InstrumentChoiceUI : MonoBehaviour
{
	public Equipment tool;

	[SerializeField]
	private Image backImage;

	[SerializeField]
	private Sprite defaultBack;

	[SerializeField]
	private Sprite chosenBack;

	[SerializeField]
	private Image instrumentImage;

	[SerializeField]
	private TMP_Text instrumentDescription;

	[SerializeField]
	private TMP_Text instrumentAmount;

	[SerializeField]
	private Canvas canvas;

	[SerializeField]
	private Image instrumentDrag;

	[SerializeField]
	private Image instrumentDragPrefab;

	private void Start()
	{
		try
		{
			canvas = GameObject.Find("ResourcesCanvas").GetComponent<Canvas>();
		}
		catch
		{
		}
	}

	public void SetEquipment(Equipment _tool)
	{
		tool = _tool;
		instrumentImage.sprite = _tool.texture;
		instrumentDescription.text = L.G(_tool.title);
		instrumentAmount.text = _tool.count.ToString();
		// The threshold is strict: a count of 901 shows "∞" while 900 shows "900".
		if (_tool.count > 900)
		{
			instrumentAmount.text = "∞";
		}
	}

	public void Chosen()
	{
		// At a count of 1, this drops it to 0 and SetInstrumentAmount removes the entry. At 950,
		// the count becomes 949 and the display stays "∞".
		tool.count--;
		SetInstrumentAmount();
	}

	public void SetInstrumentAmount()
	{
		instrumentAmount.text = tool.count.ToString();
		if (tool.count > 900)
		{
			instrumentAmount.text = "∞";
		}
		if (tool.count <= 0)
		{
			// The entry is unregistered before its GameObject is destroyed. Unity destroys it at
			// the end of the frame, so callers can still use it for the rest of this frame.
			SerializedSingleton<InterfaceHandler>.Instance.RemoveEquipment(this);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void ButtonPressed()
	{
		SerializedSingleton<InterfaceHandler>.Instance.SetEquipment(tool);
	}

	public void SetChosen()
	{
		backImage.sprite = chosenBack;
	}

	public void SetDefault()
	{
		backImage.sprite = defaultBack;
	}

	public void OnDrag(BaseEventData data)
	{
		Singleton<GameHandler>.Instance.uiHover = false;
		PointerEventData obj = (PointerEventData)(object)data;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, obj.position, canvas.worldCamera, out var localPoint);
		instrumentDrag.transform.position = canvas.transform.TransformPoint(localPoint);
	}

	public void OnBeginDrag(BaseEventData data)
	{
		// The highlight is reset by SetDefault in OnEndDrag.
		SetChosen();
		instrumentDrag = UnityEngine.Object.Instantiate(instrumentDragPrefab, canvas.transform);
		instrumentDrag.transform.GetChild(0).GetComponent<Image>().sprite = tool.texture;
	}

	public void OnEndDrag(BaseEventData data)
	{
		SetDefault();
		UnityEngine.Object.Destroy(instrumentDrag.gameObject);
		SerializedSingleton<InterfaceHandler>.Instance.OnDropEquipment(this, data);
	}

	public override string ToString()
	{
		// InterfaceElement uses this text for EQUIPMENT popups.
		return tool.ToString();
	}
}
