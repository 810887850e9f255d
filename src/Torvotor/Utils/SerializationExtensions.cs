namespace Torvotor.Utils
{
    using System.IO;
    using System.Xml.Serialization;
    using UnityEngine;

    /// <summary>
    /// XML serialization of data and settings: read from a TextAsset under Resources, kept in
    /// PlayerPrefs.
    /// </summary>
    public static class SerializationExtensions
    {
        /// <summary>
        /// Reads a TextAsset by its Resources path, without extension.
        /// </summary>
        public static T XmlDeserializeFromFile<T>(this string path)
        {
            return XmlDeserializeFromString<T>(Resources.Load<TextAsset>(path).text);
        }

        /// <summary>
        /// Gives the type's default (null for classes) when nothing is stored under the key.
        /// </summary>
        public static T LoadFromPlayerPrefs<T>(this string key)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return default(T);
            }
            return XmlDeserializeFromString<T>(PlayerPrefs.GetString(key));
        }

        public static void SaveToPlayerPrefs<T>(this T value, string key)
        {
            PlayerPrefs.SetString(key, value.XmlSerializeToString());
            PlayerPrefs.Save();
        }

        public static string XmlSerializeToString<T>(this T value)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        private static T XmlDeserializeFromString<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
