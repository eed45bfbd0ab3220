using UnityEngine;

/// <summary>
/// A button in the menu's save grid; MenuScript sets thisInfo when it builds the page.
/// </summary>
public class SaveButtonScript : MonoBehaviour
{
    public SaveInfo thisInfo;

    public void OnClick()
    {
        FindObjectOfType<MenuScript>().LoadSave(thisInfo);
    }
}
