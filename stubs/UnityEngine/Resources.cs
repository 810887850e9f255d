// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// Resources: the prefabs the host registered, and TextAsset / AudioClip from the files of the
// Resources folder beside the binaries (a path has no extension). Also TextAsset, AsyncOperation
// and ResourceRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] AudioExtensions = { ".mp3", ".wav", ".ogg" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            GameObject prefab = Host.FindPrefab(path);
            if (prefab != null)
            {
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    return prefab;
                }
                return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
            }

            bool wantsAudio = type == typeof(AudioClip);
            bool wantsText = type == typeof(TextAsset);
            // Any other type, such as Sprite or Texture2D, gives null in this stub, while Unity
            // loads those asset types from a Resources folder too.
            if (!wantsAudio && !wantsText && type != typeof(Object))
            {
                return null;
            }
            string key = path + "|" + type.Name;
            Object asset;
            if (cache.TryGetValue(key, out asset))
            {
                return asset;
            }
            string file = FindFile(path, wantsAudio, wantsText);
            if (file == null)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            if (IsAudio(file) && !wantsText)
            {
                asset = new AudioClip(name, AudioClip.ReadLength(file));
            }
            else
            {
                asset = new TextAsset(File.ReadAllText(file)) { name = name };
            }
            cache[key] = asset;
            return asset;
        }

        /// <summary>The asset is there, and isDone true, on the next frame.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            ResourceRequest request = new ResourceRequest();
            Host.RunLater(() =>
            {
                request.asset = Load(path, typeof(T));
                request.isDone = true;
            });
            return request;
        }

        /// <summary>
        /// Nothing is freed here; the operation only marks itself done later through Host.RunLater,
        /// whereas Unity unloads the assets that nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            Host.RunLater(() => operation.isDone = true);
            return operation;
        }

        internal static void Reset()
        {
            cache.Clear();
        }

        private static bool IsAudio(string file)
        {
            return AudioExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());
        }

        // Names match without regard to case, as on the platforms Unity builds for.
        private static string FindFile(string path, bool wantsAudio, bool wantsText)
        {
            string directory = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return null;
            }
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(directory))
                {
                    return null;
                }
                directory = Directory.GetDirectories(directory)
                    .FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (directory == null)
                {
                    return null;
                }
            }
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string last = parts[parts.Length - 1];
            List<string> files = Directory.GetFiles(directory)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase)
                    && !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal)
                .ToList();
            if (wantsAudio)
            {
                return files.FirstOrDefault(IsAudio);
            }
            if (wantsText)
            {
                return files.FirstOrDefault(f => !IsAudio(f)) ?? files.FirstOrDefault();
            }
            return files.FirstOrDefault();
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text
        {
            get { return content; }
        }

        public override string ToString()
        {
            return content;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
