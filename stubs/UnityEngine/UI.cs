// Stand-in for UnityEngine.UI (Unity's UI): plain replacement so the app's code runs outside Unity.
// UI components keep their values; nothing is drawn and no pointer reaches them.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyStateFrom(source, remap);
            color = ((Graphic)source).color;
        }
    }

    public class Text : Graphic
    {
        /// <summary>
        /// A null assigned here is kept as null, while Unity's Text stores an empty string instead.
        /// </summary>
        public string text { get; set; } = "";

        public Font font { get; set; }

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyStateFrom(source, remap);
            Text other = (Text)source;
            text = other.text;
            font = other.font;
        }
    }

    public class Image : Graphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyStateFrom(source, remap);
            Image other = (Image)source;
            sprite = other.sprite;
            fill = other.fill;
        }
    }

    public class Slider : UIBehaviour
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float minValueField;
        private float maxValueField = 1f;
        private bool wholeNumbersField;
        private float valueField;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get { return minValueField; }
            set
            {
                minValueField = value;
                Set(valueField);
            }
        }

        public float maxValue
        {
            get { return maxValueField; }
            set
            {
                maxValueField = value;
                Set(valueField);
            }
        }

        public bool wholeNumbers
        {
            get { return wholeNumbersField; }
            set
            {
                wholeNumbersField = value;
                Set(valueField);
            }
        }

        /// <summary>Kept within minValue..maxValue; a different value fires onValueChanged.</summary>
        public float value
        {
            get { return valueField; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float newValue = Mathf.Clamp(input, minValueField, maxValueField);
            if (wholeNumbersField)
            {
                newValue = (float)Math.Round(newValue);
            }
            if (valueField == newValue)
            {
                return;
            }
            valueField = newValue;
            onValueChanged.Invoke(newValue);
        }

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyStateFrom(source, remap);
            Slider other = (Slider)source;
            minValueField = other.minValueField;
            maxValueField = other.maxValueField;
            wholeNumbersField = other.wholeNumbersField;
            valueField = other.valueField;
        }
    }

    public class InputField : UIBehaviour
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        /// <summary>
        /// Setting this raises no event and keeps a null as given; Unity's InputField turns null
        /// into an empty string and raises onValueChanged.
        /// </summary>
        public string text { get; set; } = "";

        /// <summary>Raised when editing ends (the host raises it).</summary>
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyStateFrom(source, remap);
            text = ((InputField)source).text;
        }
    }
}
