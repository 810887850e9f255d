// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// PlayerPrefs: strings kept in "playerprefs.xml" under Application.persistentDataPath; loaded on
// first use (after each Host.Reset), written by Save.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Preferences live in this stub's own XML file under persistentDataPath, whereas Unity
        /// keeps them in a per-platform store, such as the registry on Windows or a plist on macOS.
        /// </summary>
        private const string FileName = "playerprefs.xml";

        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = Load();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            XElement root = new XElement("playerprefs");
            foreach (KeyValuePair<string, string> pair in Values)
            {
                root.Add(new XElement("pref", new XAttribute("key", pair.Key), pair.Value));
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            // Entitized line ends and kept whitespace: values come back exactly as set.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize };
            using (XmlWriter writer = XmlWriter.Create(FilePath, settings))
            {
                new XDocument(root).Save(writer);
            }
        }

        internal static void Reset()
        {
            values = null;
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> loaded = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (XElement pref in XDocument.Load(FilePath, LoadOptions.PreserveWhitespace).Root.Elements("pref"))
                {
                    loaded[(string)pref.Attribute("key")] = pref.Value;
                }
            }
            return loaded;
        }
    }
}
