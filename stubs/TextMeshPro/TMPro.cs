// Stand-in for TextMeshPro (TMPro): text graphics and the dropdown. Texts keep their text and colour; nothing
// is laid out or drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        int current;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        // Clamped to the options there are; with no options the value is kept as set.
        public int value
        {
            get => current;
            set => current = options.Count > 0 ? Mathf.Clamp(value, 0, options.Count - 1) : value;
        }

        public void ClearOptions() { options.Clear(); current = 0; }

        public class OptionData
        {
            public string text { get; set; }
        }
    }
}
