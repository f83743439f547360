// Stand-in for the Firebase Realtime Database service (Google Firebase): one JSON tree per database URL, kept in
// persistentDataPath/firebase-database.json, so what one run saves the next one reads; no network.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
    internal static class StandInDatabase
    {
        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "firebase-database.json"); }
        }

        public static string[] Split(string path)
        {
            return (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static JToken Get(string url, string[] path)
        {
            JToken node = Trees()[url ?? string.Empty];
            foreach (string key in path)
            {
                // Only objects are walked, so a path into a stored array gives null; the service
                // keeps arrays as objects keyed by index and can read their children.
                node = node is JObject parent ? parent[key] : null;
            }

            bool empty = node == null || node.Type == JTokenType.Null || (node is JObject obj && obj.Count == 0);
            return empty ? null : node.DeepClone();
        }

        public static void Set(string url, string[] path, JToken value)
        {
            JObject trees = Trees();
            string[] fullPath = new[] { url ?? string.Empty }.Concat(path).ToArray();
            JObject parent = trees;
            for (int i = 0; i < fullPath.Length - 1; i++)
            {
                if (!(parent[fullPath[i]] is JObject child))
                {
                    child = new JObject();
                    parent[fullPath[i]] = child;
                }

                parent = child;
            }

            if (value == null || value.Type == JTokenType.Null)
            {
                // Emptied parents stay in the file, whereas the service deletes them.
                parent.Remove(fullPath[fullPath.Length - 1]);
            }
            else
            {
                parent[fullPath[fullPath.Length - 1]] = value.DeepClone();
            }

            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, trees.ToString(Newtonsoft.Json.Formatting.None));
        }

        private static JObject Trees()
        {
            return File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
        }
    }
}
