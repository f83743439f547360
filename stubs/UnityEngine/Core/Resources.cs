// Stand-in for UnityEngine (Unity engine): Resources — data assets from <app>/Resources/<path>.json, text from any file there, art and prefabs as blank placeholders, or a prefab that the host builds for a path prefix.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            if (!loaded.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = Create(path, systemTypeInstance);
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                    loaded[key] = asset;
                }
            }

            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed and the load cache is kept; the operation is reported as finished
            // at once, whereas Unity unloads assets that nothing references.
            return new AsyncOperation { isDone = true, progress = 1f };
        }

        internal static void Clear()
        {
            loaded.Clear();
        }

        private static Object Create(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (type == typeof(TextAsset))
            {
                string found = Find(file);
                return found == null ? null : new TextAsset(File.ReadAllText(found), File.ReadAllBytes(found));
            }

            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(file + ".json"))
                {
                    return null;
                }

                ScriptableObject data = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), data);
                return data;
            }

            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // A path with no matching asset still yields a blank prefab here, where Unity's
                // Resources.Load returns null for anything it cannot find.
                GameObject prefab = Built(path) ?? EngineHost.CreatePrefab(Path.GetFileName(path));
                return type == typeof(GameObject) ? prefab : (Object)prefab.GetComponent(type) ?? prefab.AddComponent(type);
            }

            return type.IsAbstract ? null : (Object)Cloner.New(type);
        }

        private static GameObject Built(string path)
        {
            foreach (KeyValuePair<string, Func<string, GameObject>> builder in EngineHost.PrefabBuilders)
            {
                if (path.StartsWith(builder.Key, StringComparison.Ordinal))
                {
                    return builder.Value(path);
                }
            }

            return null;
        }

        private static string Find(string file)
        {
            string folder = Path.GetDirectoryName(file);
            if (!Directory.Exists(folder))
            {
                return null;
            }

            foreach (string candidate in Directory.GetFiles(folder, Path.GetFileName(file) + ".*"))
            {
                if (Path.GetExtension(candidate) != ".meta")
                {
                    return candidate;
                }
            }

            return null;
        }
    }
}
