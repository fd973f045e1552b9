// Stand-in for UnityEngine's Resources: prefabs from Resources/<path>.layout (built once, kept out of the world as assets),
// text assets from Resources/<path>.json or .txt, and blank placeholders for art (sprites, clips, fonts ...), which has no files.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Builds each prefab once from its layout file and caches it by path; other assets are cached
    /// by type and path, so repeated loads return the same object.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(Type, string), Object> assets = new Dictionary<(Type, string), Object>();

        // null when there is nothing at that path for that type.
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        internal static Object Load(string path, Type type)
        {
            if (path == null)
            {
                return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = LoadPrefab(path);
                if (prefab is null || type == typeof(GameObject))
                {
                    return prefab;
                }
                return prefab.GetComponent(type);
            }
            Object asset;
            if (assets.TryGetValue((type, path), out asset))
            {
                return asset;
            }
            if (type == typeof(TextAsset))
            {
                string file = FilePath(path, ".json");
                if (!File.Exists(file))
                {
                    file = FilePath(path, ".txt");
                }
                if (!File.Exists(file))
                {
                    return null;
                }
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                asset = (Object)Activator.CreateInstance(type);
            }
            else
            {
                return null;
            }
            asset.name = Path.GetFileName(path);
            assets[(type, path)] = asset;
            return asset;
        }

        private static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            string file = FilePath(path, ".layout");
            if (!File.Exists(file))
            {
                return null;
            }
            List<GameObject> built = LayoutLoader.Build(file, true);
            if (built.Count == 0)
            {
                Debug.LogError("Resources: " + file + " has no object");
                return null;
            }
            if (built.Count > 1)
            {
                Debug.LogWarning("Resources: " + file + " has more than one root; the first is the prefab");
            }
            prefab = built[0];
            prefabs[path] = prefab;
            return prefab;
        }

        private static string FilePath(string path, string extension)
        {
            return Path.Combine(EngineLoop.ContentRoot, "Resources", path + extension);
        }

        internal static void Clear()
        {
            foreach (GameObject prefab in prefabs.Values)
            {
                EngineLoop.MarkDestroyed(prefab);
            }
            prefabs.Clear();
            assets.Clear();
        }
    }
}
