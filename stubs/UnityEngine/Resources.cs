// Stand-in for the Unity engine: Resources.Load and TextAsset. Files under Resources/ load as text
// assets; any other path gives a blank placeholder (a prefab carrying the components that
// Engine.PlaceholderComponents names for that path, or a named blank texture, clip, shader...).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Resources.Load gives null when no asset is at the path. Here a missing TextAsset
    /// also gives null, but an untyped, GameObject or Component request with no file builds a
    /// placeholder instead. Results are cached by type name and path, and a cached object that
    /// tests false is built again.
    /// </summary>
    public class TextAsset : Object
    {
        private byte[] data = new byte[0];

        public byte[] bytes { get { return data; } }

        internal static TextAsset FromFile(string path)
        {
            return new TextAsset { name = Path.GetFileNameWithoutExtension(path), data = File.ReadAllBytes(path) };
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>The Resources/ folder beside the program.</summary>
        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object found;
            if (cache.TryGetValue(key, out found) && found) return found;
            found = Create(path, type);
            cache[key] = found;
            return found;
        }

        private static Object Create(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object))
                foreach (var kind in Engine.AssetKinds)
                    if (path.StartsWith(kind.Key)) type = Engine.FindType(kind.Value) ?? type;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Root, path));
                if (Directory.Exists(dir))
                    foreach (var file in Directory.GetFiles(dir, name + ".*"))
                        return TextAsset.FromFile(file);
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string[] components;
                Engine.PlaceholderComponents.TryGetValue(path, out components);
                var go = Engine.CreatePlaceholder(name, components ?? new string[0], true);
                if (Engine.PlaceholderBuilt != null) Engine.PlaceholderBuilt(path, go);
                return typeof(Component).IsAssignableFrom(type) ? (Object)go.GetComponent(type) : go;
            }
            return Engine.BlankAsset(type, name);
        }

        internal static void ClearCache() { cache.Clear(); }
    }
}
