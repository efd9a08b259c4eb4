// Stand-in for Unity's UnityEngine.UI components (the engine cannot run here): plain state that
// the host prints and taps.
using System.Collections.Generic;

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
    }

    public partial class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    /// <summary>Setting value keeps it an option index.</summary>
    public partial class Dropdown : Selectable
    {
        int selected;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public int value
        {
            get { return selected; }
            set { selected = Mathf.Clamp(value, 0, Mathf.Max(options.Count - 1, 0)); }
        }

        public partial class OptionData
        {
            public OptionData(string text)
            {
            }
        }
    }

    public partial class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    /// <summary>The value stays within 0..maxValue.</summary>
    public partial class Slider : Selectable
    {
        float current;
        float max = 1f;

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
            set { current = Mathf.Clamp(value, 0f, max); }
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
}
