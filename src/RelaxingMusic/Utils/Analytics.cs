using System.Collections.Generic;

namespace RelaxingMusic.Utils
{
    /// <summary>
    /// The app's analytics events, handed to Unity Analytics under the event type's name.
    /// </summary>
    public static class Analytics
    {
        public enum TypeOfEvent
        {
            SETTING_CLICK
        }

        public static void SendEvent(TypeOfEvent type, Dictionary<string, object> parameters)
        {
            UnityEngine.Analytics.Analytics.CustomEvent(type.ToString(), parameters);
        }
    }
}
