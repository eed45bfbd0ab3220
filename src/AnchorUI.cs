using UnityEngine;

/// <summary>
/// Keeps a UI element on the world canvas at the screen position of the object it follows (a
/// worker, a room), after everything has moved this frame.
/// </summary>
public class AnchorUI : MonoBehaviour
{
    public Transform objectToFollow;

    void LateUpdate()
    {
        if (objectToFollow != null)
        {
            transform.position = Camera.main.WorldToScreenPoint(objectToFollow.position);
        }
    }
}
