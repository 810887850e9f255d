using Torvotor.GUI;
using UnityEngine;

namespace RelaxingMusic.GUI
{
    /// <summary>
    /// On/off button: a click flips it and raises OnToggle with the new value.
    /// </summary>
    public class ToggleButton : GUIButton
    {
        public delegate void OnValueChange<T>(T value);

        public event OnValueChange<bool> OnToggle;

        public Sprite OnSprite;
        public Sprite OffSprite;

        private bool isActive;

        /// <summary>
        /// Shows the on or off sprite; setting it raises nothing.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                sRenderer.sprite = isActive ? OnSprite : OffSprite;
            }
        }

        protected override void ButtonClick()
        {
            IsActive = !IsActive;
            if (OnToggle != null)
            {
                OnToggle(IsActive);
            }
        }
    }
}
