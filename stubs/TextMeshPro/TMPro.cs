// Stand-in for TextMeshPro (TMPro): text graphics and the dropdown. Texts keep their text, colour and size; nothing
// is laid out or drawn. The dropdown's onValueChanged is raised when its value changes, as in TextMeshPro.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
        // The colour's alpha, as TextMeshPro keeps it.
        public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        int current;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        // Clamped to the options there are; with no options the value is kept as set.
        public int value
        {
            get => current;
            set
            {
                int v = options.Count > 0 ? Mathf.Clamp(value, 0, options.Count - 1) : value;
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions() { options.Clear(); current = 0; }

        public class OptionData
        {
            public string text { get; set; }
        }
    }
}
