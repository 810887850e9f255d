// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// Application, Screen and Debug: the platform the app runs on, its screen and its log.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, OpenURL opens nothing and Quit here only sets Host.QuitRequested; both just
    /// record the request on Host and log it.
    /// </summary>
    public static class Application
    {
        static Application()
        {
            Reset(null);
        }

        public static string persistentDataPath { get; private set; }

        public static bool isEditor
        {
            get { return false; }
        }

        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Host.WriteLog("OpenURL: " + url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
            Host.WriteLog("Application.Quit");
        }

        internal static void Reset(string path)
        {
            persistentDataPath = path ?? Path.Combine(Path.GetTempPath(), "UnityStandIns");
        }
    }

    public static class Screen
    {
        static Screen()
        {
            Reset();
        }

        public static int width { get; private set; }

        public static int height { get; private set; }

        public static float dpi { get; private set; }

        internal static void Reset()
        {
            // These are fixed values, unlike Unity, which reports the device's screen.
            width = 1920;
            height = 1080;
            dpi = 320f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.WriteLog(Text(message));
        }

        public static void LogWarning(object message)
        {
            Host.WriteLog("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Host.WriteLog("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Host.WriteLog("Error: " + exception);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
