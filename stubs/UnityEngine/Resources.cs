// Stand-in for Unity's UnityEngine.Resources: prefabs built on first load by builders the host registers by path;
// art (Sprite, Material) comes back as a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static int building;

        // True while a builder runs: every GameObject made then is a prefab asset.
        internal static bool Building => building > 0;

        // Stand-in: the builder makes the prefab at path; it runs once, on the first Load.
        public static void Register(string path, Func<GameObject> builder)
        {
            builders[path] = builder;
            loaded.Remove(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (builders.ContainsKey(path))
            {
                GameObject prefab = Prefab(path);
                return prefab == null ? null : prefab as T ?? prefab.GetComponent(typeof(T)) as T;
            }
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(Material))
            {
                return (T)Placeholder(path, typeof(T));
            }
            Debug.LogWarning("Resources.Load: nothing registered at " + path);
            return null;
        }

        // A registered prefab, or else a placeholder Material (the scripts load materials this way).
        public static Object Load(string path)
        {
            return builders.ContainsKey(path) ? Prefab(path) : Placeholder(path, typeof(Material));
        }

        private static GameObject Prefab(string path)
        {
            if (loaded.TryGetValue(path, out Object cached))
            {
                return (GameObject)cached;
            }
            building++;
            GameObject prefab;
            try
            {
                prefab = builders[path]();
            }
            finally
            {
                building--;
            }
            loaded[path] = prefab;
            return prefab;
        }

        // One placeholder per path and type, named after the file.
        private static Object Placeholder(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (!loaded.TryGetValue(key, out Object asset))
            {
                string fileName = path.Substring(path.LastIndexOf('/') + 1);
                asset = type == typeof(Sprite) ? new Sprite(fileName) : new Material(fileName);
                loaded[key] = asset;
            }
            return asset;
        }
    }
}
