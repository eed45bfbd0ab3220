// Stand-in for the Unity engine (UnityEngine): canvases, canvas groups and RectTransformUtility. They keep their
// values and draw nothing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Canvas() { RectTransformUtility.RequireRect(this); }
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        // The screen point in the rectangle's local space: through the camera into the world (an overlay canvas, with no
        // camera, has world units equal to pixels), then into the rectangle's space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        // What Unity's [RequireComponent(typeof(RectTransform))] does for UI components: an object still on a plain
        // Transform gets a RectTransform in its place when one is added.
        internal static void RequireRect(Component c)
        {
            if (c.gameObject != null && !(c.gameObject.transform is RectTransform)) c.gameObject.AddComponent<RectTransform>();
        }
    }
}
