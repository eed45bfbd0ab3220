// Stand-in for the Unity engine (UnityEngine.UI): uGUI graphics, images, buttons, toggles, sliders, layout groups and
// the canvas scaler. They keep their values and draw nothing; the layout groups place their children.

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        protected Graphic() { RectTransformUtility.RequireRect(this); }
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public Selectable() { RectTransformUtility.RequireRect(this); }
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; } = true;
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    /// <summary>Lays out its active children in sibling order, one after another by their own sizes from its upper-left
    /// corner (as Unity's do with no padding or spacing, leaving the children their sizes), in LateUpdate while enabled
    /// (a child destroyed in that frame still takes its place until the frame ends).</summary>
    public abstract class StackedLayoutGroup : MonoBehaviour
    {
        readonly bool vertical;
        protected StackedLayoutGroup(bool vertical)
        {
            RectTransformUtility.RequireRect(this);
            this.vertical = vertical;
        }

        void LateUpdate()
        {
            var group = (RectTransform)transform;
            Vector2 corner = new Vector2(-group.sizeDelta.x * group.pivot.x, group.sizeDelta.y * (1f - group.pivot.y));
            foreach (Transform t in transform)
            {
                if (!(t is RectTransform child) || !child.gameObject.activeSelf) continue;
                Vector2 size = child.sizeDelta;
                child.anchoredPosition = corner + new Vector2(size.x * child.pivot.x, -size.y * (1f - child.pivot.y));
                corner += vertical ? new Vector2(0f, -size.y) : new Vector2(size.x, 0f);
            }
        }
    }

    public class HorizontalLayoutGroup : StackedLayoutGroup
    {
        public HorizontalLayoutGroup() : base(false) { }
    }

    public class VerticalLayoutGroup : StackedLayoutGroup
    {
        public VerticalLayoutGroup() : base(true) { }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public CanvasScaler() { RectTransformUtility.RequireRect(this); }
        public float matchWidthOrHeight { get; set; }
    }
}
