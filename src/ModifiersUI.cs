using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One icon on the worker panel: the worker's trait, a modifier or a book being read. It shows the
/// picture, a timer fill for the time the modifier has left, and keeps the description that its
/// popup shows.
/// </summary>
public class ModifiersUI : MonoBehaviour
{
    public Image timerUI;
    public Image modifierUI;
    public string description;

    /// <summary>
    /// The description also becomes the text of the icon's popup, when the icon has one
    /// (an InterfaceElement on the same object).
    /// </summary>
    public void SetPicture(Sprite _picture, string _description)
    {
        modifierUI.sprite = _picture;
        description = _description;
        InterfaceElement popup = GetComponent<InterfaceElement>();
        if (popup != null)
        {
            popup.SetText(description);
        }
    }

    /// <summary>
    /// _value is the share of the time left, 0 to 1: duration / maxDuration for a modifier, 1 for
    /// the trait.
    /// </summary>
    public void UpdateTimer(float _value)
    {
        timerUI.fillAmount = _value;
    }
}
