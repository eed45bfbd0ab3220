// Stand-in for the Unity engine (UnityEngine.UI): uGUI graphics, images, buttons, toggles, sliders, layout groups and
// the canvas scaler. They keep their values and draw nothing.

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

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public HorizontalLayoutGroup() { RectTransformUtility.RequireRect(this); }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public CanvasScaler() { RectTransformUtility.RequireRect(this); }
        public float matchWidthOrHeight { get; set; }
    }
}
