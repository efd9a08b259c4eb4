// Stand-in for Unity's UnityEngine.UI components (the engine cannot run here): plain state that
// the host prints and taps.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public partial class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public partial class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;
    }

    public partial class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public partial class Selectable : MonoBehaviour
    {
        Image targetImage;

        public bool interactable { get; set; } = true;

        /// <summary>The Image it was given, else the one on its own GameObject.</summary>
        public Image image
        {
            get { return targetImage ?? GetComponent<Image>(); }
            set { targetImage = value; }
        }

        /// <summary>Focus has nothing to show without a screen.</summary>
        public void Select()
        {
        }
    }

    public partial class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    /// <summary>Setting isOn to a new value raises onValueChanged.</summary>
    public partial class Toggle : Selectable
    {
        bool on;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>Setting value to a new option index raises onValueChanged.</summary>
    public partial class Dropdown : Selectable
    {
        int selected;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public UnityEvent<int> onValueChanged { get; set; } = new UnityEvent<int>();

        public int value
        {
            get { return selected; }
            set
            {
                value = Mathf.Clamp(value, 0, Mathf.Max(options.Count - 1, 0));
                if (selected != value)
                {
                    selected = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public partial class OptionData
        {
            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }
    }

    public partial class InputField : Selectable
    {
        public string text { get; set; } = "";

        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();
    }

    /// <summary>The value stays within minValue..maxValue; a new value raises onValueChanged.</summary>
    public partial class Slider : Selectable
    {
        float current;
        float min;
        float max = 1f;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                this.value = current;
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                this.value = current;
            }
        }

        public float value
        {
            get { return current; }
            set
            {
                value = Mathf.Clamp(value, min, max);
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public partial class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }

        public float verticalNormalizedPosition { get; set; } = 1f;
    }

    public partial class GridLayoutGroup : MonoBehaviour
    {
    }

    public partial class LayoutElement : MonoBehaviour
    {
    }
}
