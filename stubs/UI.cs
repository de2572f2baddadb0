// Stands in for the Unity engine's UI: Text, Image, Slider and Button, placeholders that draw nothing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(0.2f, 0.2f, 0.2f);
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1f;
    }

    public class Slider : Behaviour
    {
        float value_, max = 1f;
        /// <summary>
        /// Raising minValue here leaves value as it is, unlike Unity, whose setter re-clamps value.
        /// </summary>
        public float minValue;
        public Transform fillRect;
        public float maxValue { get { return max; } set { max = value; this.value = value_; } }
        public float value { get { return value_; } set { value_ = Mathf.Clamp(value, minValue, max); } }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image;
    }
}
