/*
 * Sleep-timer setting: two input fields hold hours and minutes, which are saved to GameSetting as
 * one millisecond duration, while the toggle sets whether the timer is activated. The toggle's
 * shown state follows timer status reported by MusicPlayer, which is requested on enable and
 * whenever a pause event reports false, and is applied only while this component is active and
 * enabled. Start must run base.Start before looking up the fields, and the fields must exist
 * before loadFromSettings writes to them.
 */
using System;
using Torvotor.Utils.Player;
using Torvotor.Utils.Player.Helper;
using UnityEngine;

namespace RelaxingMusic.MorePanel.Settings
{
    public class TimerSetting : ToggleSetting
    {
        private const string ANIMATION_COROUTINE = "animationCoroutine";
        private const float ANIMATION_TIME = 0.6f;
        private int _hours = 0;
        private int _minutes = 0;
        private UnityEngine.UI.InputField hours;
        private UnityEngine.UI.InputField minutes;

        protected override void Start()
        {
            base.Start();
            hours = transform.FindChild("TimerObject/Hours").GetComponent<UnityEngine.UI.InputField>();
            minutes = transform.FindChild("TimerObject/Minutes").GetComponent<UnityEngine.UI.InputField>();
            loadFromSettings();
        }

        private void GotTimerStatus(TimerStatus obj)
        {
            if (isActiveAndEnabled)
            {
                SettingObject.IsActive = obj.IsActive;
            }
        }

        private void OnEnable()
        {
            MusicPlayer.Instance.GetTimerInfo();
        }

        public void OnEndMinutesEdit(UnityEngine.UI.InputField field)
        {
            // Empty or non-numeric text counts as 0; no range check exists below zero.
            int num;
            // Example: "75" is clamped to 59; "7" is shown as "07" and stored as 7.
            int.TryParse(field.text, out num);
            if (num > 59)
            {
                field.text = "59";
                num = 59;
            }
            if (num < 10)
            {
                field.text = "0" + num.ToString();
            }
            _minutes = num;
            setInSettings();
        }

        public void OnEnHoursEdit(UnityEngine.UI.InputField field)
        {
            int num;
            // Hours are padded the same way, so "3" shows as "03" and stores 3.
            int.TryParse(field.text, out num);
            if (num < 10)
            {
                field.text = "0" + num.ToString();
            }
            _hours = num;
            setInSettings();
        }

        private void setInSettings()
        {
            // Stored in milliseconds: 3600000 per hour and 60000 per minute, so 1 h 30
            // min gives 3600000 + 1800000 = 5400000.
            RelaxingMusic.Utils.Settings.GameSetting.Instance.Timer = ((this._hours * 3600000L) + (this._minutes * 60000));
            if (RelaxingMusic.Utils.Settings.GameSetting.Instance.IsTimerActivated)
            {
                RelaxingMusic.Utils.Settings.GameSetting.Instance.IsTimerActivated = true;
            }
        }

        private void loadFromSettings()
        {
            long timer = RelaxingMusic.Utils.Settings.GameSetting.Instance.Timer;
            // TotalHours counts whole days as hours too, so a stored duration of a day or more
            // loads in full.
            _hours = (int)TimeSpan.FromMilliseconds(timer).TotalHours;
            _minutes = TimeSpan.FromMilliseconds(timer).Minutes;
            hours.text = _hours.ToString();
            minutes.text = _minutes.ToString();
        }

        protected override void onToggle(bool value)
        {
            // The flag is set first, then the duration is rewritten from the current field values.
            RelaxingMusic.Utils.Settings.GameSetting.Instance.IsTimerActivated = value;
            setInSettings();
        }

        protected override void loadValue()
        {
            // Instead of reading a stored value, subscribes to MusicPlayer's timer and pause
            // events; the toggle is updated when their answers arrive.
            MusicPlayer.Instance.OnGotTimer += GotTimerStatus;
            MusicPlayer.Instance.OnPause += OnPause;
        }

        private void OnPause(bool value)
        {
            if (!value)
            {
                MusicPlayer.Instance.GetTimerInfo();
            }
        }
    }
}
