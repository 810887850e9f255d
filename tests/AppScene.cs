using System;
using System.IO;
using System.Reflection;
using RelaxingMusic.Example;
using RelaxingMusic.Player;
using RelaxingMusic.Utils.Settings;
using Torvotor.GUI;
using Torvotor.Utils;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RelaxingMusic.Tests
{
    /// <summary>
    /// Loads the example's scene through the example's own code, as a fresh start of the app, and
    /// drives it with the example's commands.
    /// </summary>
    public static class AppScene
    {
        /// <summary>
        /// Loads the scene with PlayerPrefs in the given folder (a new one when null) and runs
        /// until the player service has answered; gives the folder.
        /// </summary>
        public static string Load(string prefs = null)
        {
            // A new process would start with these statics empty.
            SetStatic(typeof(GUIManager), "instance", null);
            SetStatic(typeof(MediaPlayer), "dataSource", null);
            SetStatic(typeof(GameSetting), "applicationIsQuitting", false);
            SetStatic(typeof(AdMobManager), "OnBannerLoaded", null);
            SetStatic(typeof(AdMobManager), "OnBannerShowHide", null);
            SetStatic(typeof(AdMobManager), "OnFullScreenClose", null);
            prefs = prefs ?? Path.Combine(Path.GetTempPath(), "relaxing-music-tests", Guid.NewGuid().ToString("N"));
            SceneBuilder.Load(prefs);
            Run("wait 0.2");
            return prefs;
        }

        /// <summary>
        /// Quits the app and starts it again with the same PlayerPrefs.
        /// </summary>
        public static void Restart(string prefs)
        {
            Host.Shutdown();
            Load(prefs);
        }

        public static void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                Program.Run(command);
            }
            // The engine logs what the app throws and goes on, as Unity does; no job may throw.
            Assert.DoesNotContain(Host.Log, (line) => line.StartsWith("Error: "));
        }

        public static GameObject Find(string path)
        {
            return Program.Find(path);
        }

        public static T Get<T>(string path)
        {
            return Program.Find(path).GetComponent<T>();
        }

        public static string Text(string path)
        {
            return Get<UnityEngine.UI.Text>(path).text;
        }

        public static string Sprite(string path)
        {
            return Get<SpriteRenderer>(path).sprite.name;
        }

        public static void SetStatic(Type type, string name, object value)
        {
            type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }
    }
}
