// Stand-in for the Firebase Realtime Database service (Google Firebase): one in-memory JSON tree per database URL; no network.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
    internal static class StandInDatabase
    {
        private static readonly Dictionary<string, JObject> trees = new Dictionary<string, JObject>();

        static StandInDatabase()
        {
            EngineHost.Resetting += trees.Clear;
        }

        public static string[] Split(string path)
        {
            return (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static JToken Get(string url, string[] path)
        {
            JToken node = Tree(url);
            foreach (string key in path)
            {
                node = node is JObject parent ? parent[key] : null;
            }

            bool empty = node == null || node.Type == JTokenType.Null || (node is JObject obj && obj.Count == 0);
            return empty ? null : node.DeepClone();
        }

        public static void Set(string url, string[] path, JToken value)
        {
            JObject parent = Tree(url);
            if (path.Length == 0)
            {
                trees[url ?? string.Empty] = value as JObject ?? new JObject();
                return;
            }

            for (int i = 0; i < path.Length - 1; i++)
            {
                if (!(parent[path[i]] is JObject child))
                {
                    child = new JObject();
                    parent[path[i]] = child;
                }

                parent = child;
            }

            if (value == null || value.Type == JTokenType.Null)
            {
                parent.Remove(path[path.Length - 1]);
            }
            else
            {
                parent[path[path.Length - 1]] = value.DeepClone();
            }
        }

        private static JObject Tree(string url)
        {
            if (!trees.TryGetValue(url ?? string.Empty, out JObject tree))
            {
                tree = new JObject();
                trees[url ?? string.Empty] = tree;
            }

            return tree;
        }
    }
}
