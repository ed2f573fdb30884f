// Stands in for the Unity engine: Resources. A text asset is read from the Resources folder beside the game's
// build output (<path>.csv, .txt, .json or .bytes); any other asset is a blank placeholder named after its path.
// A path gives the same asset each time. A GameObject asset is a prefab: outside every scene, its scripts sleep
// until Instantiate copies it into the scene.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] textExtensions = { ".csv", ".txt", ".json", ".bytes" };
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        private static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (!loaded.TryGetValue(key, out asset) || asset == null)
            {
                asset = Create(path, type);
                if (asset != null)
                {
                    loaded[key] = asset;
                }
            }
            return asset;
        }

        private static Object Create(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                foreach (string extension in textExtensions)
                {
                    if (File.Exists(basePath + extension))
                    {
                        TextAsset text = new TextAsset(File.ReadAllBytes(basePath + extension));
                        text.name = name;
                        return text;
                    }
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
            }
            if (type == typeof(GameObject))
            {
                GameObject prefab = new GameObject(name);
                prefab.isAsset = true;
                FrameDriver.Unregister(prefab);
                return prefab;
            }
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            Object placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = name;
            return placeholder;
        }

        internal static void Clear()
        {
            loaded.Clear();
        }
    }
}
