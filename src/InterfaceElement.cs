/*
 * Builds hover popups for UI elements: ShowPopup assembles the text and size and passes them to
 * InterfaceHandler.OpenPopup. The text starts from startingText, which Awake copies from the
 * inspector text or SetText replaces. Each ElementType then replaces or extends it, and a hotkey
 * line is added when one is set. Unless showGUI is on, the size is worked out from the text
 * length. ShowPopup does nothing while the game is paused, and losing application focus closes the
 * popup with no animation.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InterfaceElement : MonoBehaviour
{
	[SerializeField]
	private bool showGUI;

	[SerializeField]
	private string text;

	[SerializeField]
	private string hotkey;

	private string startingText;

	[SerializeField]
	private ElementType type;

	[SerializeField]
	private bool right;

	[SerializeField]
	private bool up;

	[SerializeField]
	private float sizeX = 360f;

	[SerializeField]
	private float sizeY = 180f;

	private RectTransform RT;

	private void Awake()
	{
		RT = GetComponent<RectTransform>();
		startingText = text;
	}

	/// <summary>
	/// Only startingText changes, so the new text appears at the next ShowPopup.
	/// </summary>
	public void SetText(string _text)
	{
		startingText = _text.Replace("\r", "");
	}

	public void SetText(RoomPart _part)
	{
		// The RoomPart version puts the part's fame after a yellow label and also sets text
		// directly.
		startingText = L.G(_part.name.Replace("\r", "")) + string.Format(" <color=yellow>{0}</color>", L.G("")) + _part.fame;
		text = startingText;
	}

	public void ShowPopup()
	{
		if (Singleton<GameHandler>.Instance.Paused())
		{
			return;
		}
		// The text is rebuilt on every call, so type additions and hotkey lines do not pile up
		// over repeated hovers.
		text = L.G(startingText);
		switch (type)
		{
			case ElementType.MODIFIER:
				// MODIFIER ignores startingText and uses the current modifier's text.
				text = SerializedSingleton<DayNightHandler>.Instance.currentModifier.ToString();
				break;
			case ElementType.GOLD:
				text += string.Format("\n" + L.G("tWvEkKVKTwomJZim"), Singleton<GameHandler>.Instance.expense);
				break;
			case ElementType.BUILDING:
				if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.BuildingForbidden())
				{
					text = L.G("");
				}
				break;
			case ElementType.MARKET:
				if (Singleton<GameHandler>.Instance.IsTradingUnavailable())
				{
					text = L.G("");
				}
				break;
			case ElementType.FIRE:
				if (Singleton<GameHandler>.Instance.chosenSmith.CanFire())
				{
					text = L.G("");
				}
				else
				{
					text = L.G("");
				}
				break;
			case ElementType.LOCKED:
				text = string.Format(L.G(""), L.G("yvWiouyigTbludRj"), L.G(text));
				break;
			case ElementType.LOCKEDPAINT:
				text = string.Format(L.G(""), L.G("yvWiouyigTbludRj"));
				break;
			case ElementType.EQUIPMENT:
				// First tries an InstrumentChoiceUI on this object. If that throws, the fallback
				// finds this element's CanvasGroup index in the parent's equipment list and shows
				// the worker's preferredEquipment at the same index. If that also fails, the text
				// stays as it was reset above.
				try
				{
					text = GetComponent<InstrumentChoiceUI>().ToString();
				}
				catch
				{
					try
					{
						text = transform.parent.GetComponent<WorkerEquipmentUI>().worker.preferredEquipment[transform.parent.GetComponent<WorkerEquipmentUI>().GetEquipmentList().IndexOf(GetComponent<CanvasGroup>())].ToString();
					}
					catch
					{
					}
				}
				break;
		}
		if (hotkey != string.Empty)
		{
			text = text + "\n" + string.Format(L.G(""), hotkey);
		}
		if (!showGUI)
		{
			// For a 110-character text, sizeY = 80 + 110/1.1 = 180 and sizeX = 396. Equipment that
			// has effects uses 1.7 instead, giving about 144.7 by 318.4. With showGUI on, the
			// inspector sizes are used as they are.
			sizeY = 80f + text.Length / 1.1f;
			if (type == ElementType.EQUIPMENT && !text.Contains(L.G("NoEffectsEquipment")))
			{
				sizeY = 80f + text.Length / 1.7f;
			}
			sizeX = sizeY * 2.2f;
		}
		SerializedSingleton<InterfaceHandler>.Instance.OpenPopup(text, sizeX, sizeY, right, up, showGUI, type == ElementType.EQUIPMENT);
	}

	public void ClosePopup(float _duration = 0.15f)
	{
		SerializedSingleton<InterfaceHandler>.Instance.ClosePopup(_duration, showGUI);
	}

	private void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			// Closes with zero duration.
			SerializedSingleton<InterfaceHandler>.Instance.ClosePopup(0f, showGUI);
		}
	}
}
