/*
 * A toggle button for one title font type. It can grey out or restore its images and sample text,
 * and it reports clicks through OnValueChange. On a click, the base toggle behaviour runs first
 * and the listener then receives this toggle, so it can read FontType.
 */
namespace RelaxingMusic.Utils.Settings
{
    using RelaxingMusic.GUI;
    using UnityEngine;
    using UnityEngine.UI;

    public class FontToggle : ToggleButton
    {
        public TitleSetting.FontType FontType;
        public OnFontChange<FontToggle> OnValueChange;
        private UnityEngine.UI.Text fontExample;
        private Color disableColor = Color.gray;
        private Color enableColor = Color.white;

        /// <summary>
        /// The sample text is the first Text component found on this object or its children, cached
        /// after the first lookup.
        /// </summary>
        private UnityEngine.UI.Text FontExample
        {
            get
            {
                if (this.fontExample == null)
                {
                    this.fontExample = base.GetComponentInChildren<UnityEngine.UI.Text>();
                }
                return this.fontExample;
            }
        }

        /// <summary>
        /// Only recolours the child images and the sample text gray; Enable reverses this with
        /// white.
        /// </summary>
        public void Disable()
        {
            foreach (Image image in base.GetComponentsInChildren<Image>())
            {
                image.color = this.disableColor;
            }
            this.FontExample.color = this.disableColor;
        }

        public void Enable()
        {
            foreach (Image image in base.GetComponentsInChildren<Image>())
            {
                image.color = this.enableColor;
            }
            this.FontExample.color = this.enableColor;
        }

        protected override void ButtonClick()
        {
            base.ButtonClick();
            if (this.OnValueChange != null)
            {
                this.OnValueChange(this);
            }
        }

        /// <summary>
        /// Generic callback type for OnValueChange; here T is FontToggle, so the handler receives
        /// the toggle that was clicked.
        /// </summary>
        public delegate void OnFontChange<T>(T value);
    }
}
