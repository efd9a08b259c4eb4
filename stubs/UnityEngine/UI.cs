// Stand-in for Unity's UnityEngine.UI components (the engine cannot run here): plain state that
// the host prints and taps.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : MonoBehaviour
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

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    /// <summary>Setting value keeps it an option index.</summary>
    public class Dropdown : Selectable
    {
        int selected;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public int value
        {
            get { return selected; }
            set { selected = Mathf.Clamp(value, 0, Mathf.Max(options.Count - 1, 0)); }
        }

        public class OptionData
        {
            public OptionData(string text)
            {
            }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    /// <summary>The value stays within 0..maxValue.</summary>
    public class Slider : Selectable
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

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }

        public float verticalNormalizedPosition { get; set; } = 1f;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
    }
}
