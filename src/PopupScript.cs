using UnityEngine;

/// <summary>
/// The popup background of InterfaceHandler.OpenPopup. It hangs off the mouse cursor, opening to
/// the right or left of it and above or below it as the element that opened it asks.
/// </summary>
public class PopupScript : MonoBehaviour
{
    RectTransform rect;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    public void InitializePopup(bool _right, bool _up)
    {
        // The pivot is the corner that sits on the cursor: the left one to open to the right, the
        // bottom one to open upwards.
        rect.pivot = new Vector2(_right ? 0f : 1f, _up ? 0f : 1f);
        transform.position = Input.mousePosition;
    }

    void Update()
    {
        transform.position = Input.mousePosition;
    }
}
