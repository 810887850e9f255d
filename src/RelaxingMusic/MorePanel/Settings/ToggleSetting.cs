/*
 * Base for settings shown as a ToggleButton: Start subscribes to the button's OnToggle, and each
 * toggle sends an analytics click event naming the concrete class before handing the value to
 * onToggle.
 */
using System.Collections.Generic;
using RelaxingMusic.GUI;
using RelaxingMusic.Utils;
using UnityEngine;

namespace RelaxingMusic.MorePanel.Settings
{
    public abstract class ToggleSetting : Setting<ToggleButton>
    {
        protected override void Start()
        {
            base.Start();
            SettingObject.OnToggle += onValueChange;
        }

        abstract protected void onToggle(bool value);

        private void onValueChange(bool value)
        {
            const Analytics.TypeOfEvent type = Analytics.TypeOfEvent.SETTING_CLICK;

            Dictionary<string, object> pars = new Dictionary<string, object>
            {
                { "Click", this.GetType().ToString() }
            };

            Analytics.SendEvent(type, pars);
            onToggle(value);
        }

        /// <summary>
        /// Left empty: toggle changes arrive through the OnToggle subscription instead.
        /// </summary>
        public override void onValueChange(ToggleButton obj)
        {
        }
    }
}
