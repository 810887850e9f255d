namespace RelaxingMusic.MorePanel.Settings
{
    using Torvotor.Utils.Player;
    using Torvotor.Utils.Player.Helper;
    using RelaxingMusic.Utils.Settings;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Label showing the time left on the sleep timer as hours:minutes.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        private void OnGotTimerStatus(TimerStatus status)
        {
            if (status.IsActive)
            {
                // TimeUntilEnd is in milliseconds, and a minute is added to round up. For example,
                // 5,430,000 ms is 1 h 30 min 30 s, shown as "01:31"; 59 min 30 s shows "01:00".
                TimeSpan span = TimeSpan.FromMilliseconds(status.TimeUntilEnd + 60000);
                base.GetComponent<UnityEngine.UI.Text>().text = string.Format("{0:D2}:{1:D2}", (int) span.TotalHours, span.Minutes);
            }
            else
            {
                base.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
            }
        }

        private void OnTimerActivate(bool value)
        {
            if (!value)
            {
                base.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
            }
            else
            {
                // Only asks for the status; the label is filled in later by OnGotTimerStatus.
                MusicPlayer.Instance.GetTimerInfo();
            }
        }

        private void Start()
        {
            GameSetting.Instance.OnIsTimerActivatedChange += this.OnTimerActivate;
            // Adds this handler next to any handlers already registered, rather than replacing
            // them.
            MusicPlayer.Instance.OnGotTimer += this.OnGotTimerStatus;
        }
    }
}
