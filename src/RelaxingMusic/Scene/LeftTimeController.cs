/*
 * Shows the time left on the music player's timer in a label, or an infinity sign when no timer
 * runs. Child objects are found on first use and cached by the lazy properties. Start subscribes
 * to setting changes and to MusicPlayer timer reports, then asks for the current timer status.
 * Each report either shows the formatted hours and minutes or returns the label to the infinity
 * state. The label as a whole follows the ShowLeftTime setting.
 */
namespace RelaxingMusic.Scene
{
    using RelaxingMusic.Utils.Settings;
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Torvotor.Utils.Player;
    using Torvotor.Utils.Player.Helper;

    public class LeftTimeController : MonoBehaviour
    {
        private GameObject child = null;
        private SpriteRenderer title = null;
        private SpriteRenderer infinitySign = null;
        private Text timerValue = null;

        private GameObject Child
        {
            get
            {
                // Looked up once and then cached; the other lazy properties search under this
                // object.
                if (this.child == null)
                {
                    this.child = this.transform.FindChild("LeftTimeLabel").gameObject;
                }

                return this.child;
            }
        }

        public SpriteRenderer Title
        {
            get
            {
                if (this.title == null)
                {
                    this.title = this.Child.transform.FindChild("Title").GetComponent<SpriteRenderer>();
                }

                return this.title;
            }
        }

        public SpriteRenderer InfinitySign
        {
            get
            {
                if (this.infinitySign == null)
                {
                    this.infinitySign = this.Child.transform.FindChild("Infinity").GetComponent<SpriteRenderer>();
                }

                return this.infinitySign;
            }
        }

        public Text TimerValue
        {
            get
            {
                if (this.timerValue == null)
                {
                    this.timerValue = this.Child.transform.FindChild("Canvas/Time").GetComponent<Text>();
                }

                return this.timerValue;
            }
        }

        private void Start()
        {
            // Subscribed with a lambda, so this handler has no name to remove it by later.
            GameSetting.Instance.OnShowLeftTimeSettingChange += (value) => 
            {
                this.Child.SetActive(value);
            };

            GameSetting.Instance.OnIsTimerActivatedChange += OnTimerActivate;

            // Subscribes before GetTimerInfo so the reply to that request is handled here.
            MusicPlayer.Instance.OnGotTimer += this.OnGotTimerStatus;
            MusicPlayer.Instance.GetTimerInfo();

            // Sets the starting visibility; later changes come through the handler subscribed
            // above.
            this.Child.SetActive(GameSetting.Instance.ShowLeftTime);
        }

        private void OnTimerActivate(bool value)
        {
            // Turning the timer on changes nothing here; the display waits for the next timer
            // status report.
            if (value)
            {
            }
            else
            {
                this.TimerValue.text = "00:00";
                this.TimerValue.gameObject.SetActive(false);
                this.InfinitySign.gameObject.SetActive(true);
            }
        }

        private void OnGotTimerStatus(TimerStatus status)
        {
            // Hours come from TotalHours, so spans past a day keep counting: 25 hours and one
            // minute left shows as 25:02.
            if (status.IsActive)
            {
                if (!this.TimerValue.IsActive())
                {
                    this.TimerValue.gameObject.SetActive(true);
                }

                if (this.InfinitySign.gameObject.activeSelf)
                {
                    this.InfinitySign.gameObject.SetActive(false);
                }

                // TimeUntilEnd is in milliseconds; one minute is added before the split into
                // hours and minutes.
                TimeSpan ts = TimeSpan.FromMilliseconds(status.TimeUntilEnd + 60000);

                // Minutes are shown rounded up by the added one. For example, 90 500 ms gives
                // 00:02 and 59.5 minutes give 01:00.
                this.TimerValue.text = string.Format("{0:D2}:{1:D2}", (int)ts.TotalHours, ts.Minutes);

            }
            else
            {
                // Same reset as OnTimerActivate(false): the time is cleared and hidden, and the
                // infinity sign is shown.
                this.TimerValue.text = "00:00";
                this.TimerValue.gameObject.SetActive(false);
                this.InfinitySign.gameObject.SetActive(true);
            }
        }
    }
}
