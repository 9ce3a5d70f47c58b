// Stand-in for the Unity player: reads assets.txt, the short table that stands for the scenes and prefabs
// that are not written, into the engine stand-in's tables, and builds a scene's root objects from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace UnityPlayer
{
    public static class AssetTable
    {
        private class Line
        {
            public string Path;
            public string Tag;
            public Vector3 Position;
            public string[] Components;
            public string[] Words;
        }

        private static readonly Dictionary<int, List<Line>> roots = new Dictionary<int, List<Line>>();
        private static readonly Dictionary<int, List<Line>> sceneLines = new Dictionary<int, List<Line>>();
        private static readonly List<Line> prefabLines = new List<Line>();
        private static bool loaded;

        /// <summary>Fills the engine's tables from the file beside the program (once a process).</summary>
        public static void Load()
        {
            if (loaded) return;
            loaded = true;
            int scene = -1;
            foreach (var raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "assets.txt")))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string head = line, tail = null;
                int colon = line.IndexOf(": ");
                if (colon < 0 && line.EndsWith(":")) colon = line.Length - 1;
                if (colon > 0) { head = line.Substring(0, colon); tail = line.Substring(colon + 1); }
                string[] words = head.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string[] comps = tail == null ? new string[0] : tail.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var entry = new Line { Path = words.Length > 1 ? words[1] : null, Components = comps, Words = words };
                for (int i = 2; i < words.Length; i++)
                {
                    if (words[i].StartsWith("tag=")) entry.Tag = words[i].Substring(4);
                    if (words[i].StartsWith("pos=")) entry.Position = ParseVector(words[i].Substring(4));
                }
                // A scene's part is its root, child and set lines; any other line ends it.
                if (words[0] != "root" && words[0] != "child" && words[0] != "set") scene = -1;
                switch (words[0])
                {
                    case "scene":
                        scene = int.Parse(words[1]);
                        while (Engine.SceneNames.Count <= scene) Engine.SceneNames.Add(null);
                        Engine.SceneNames[scene] = words[2];
                        // "as <index>": the same objects as an earlier scene, then this scene's own lines.
                        bool copy = words.Length > 4 && words[3] == "as";
                        roots[scene] = copy ? new List<Line>(roots[int.Parse(words[4])]) : new List<Line>();
                        sceneLines[scene] = copy ? new List<Line>(sceneLines[int.Parse(words[4])]) : new List<Line>();
                        break;
                    case "root":
                        roots[scene].Add(entry);
                        break;
                    case "child":
                    case "set":
                        (scene >= 0 ? sceneLines[scene] : prefabLines).Add(entry);
                        break;
                    case "prefab":
                    case "field":
                        Engine.PlaceholderComponents[words[1]] = comps;
                        if (entry.Tag != null) prefabLines.Add(new Line { Path = words[1], Words = new[] { "set", words[1], "tag", entry.Tag } });
                        break;
                    case "prefabfield":
                        Engine.PlaceholderComponents[words[1]] = comps;
                        Engine.PrefabFields.Add(words[1]);
                        break;
                    case "length":
                        Engine.ListLengths[words[1]] = int.Parse(words[2]);
                        break;
                    case "kind":
                        Engine.AssetKinds[words[1]] = words[2];
                        break;
                    case "sound":
                        AudioClip.Lengths[words[1]] = ParseFloat(words[2]);
                        break;
                    case "clip":
                        Animation.ClipLengths[words[1]] = ParseFloat(words[2]);
                        var events = new List<KeyValuePair<float, string>>();
                        for (int i = 3; i + 2 < words.Length && words[i] == "event"; i += 3)
                            events.Add(new KeyValuePair<float, string>(ParseFloat(words[i + 1]), words[i + 2]));
                        if (events.Count > 0) Animation.ClipEvents[words[1]] = events;
                        break;
                    default:
                        throw new FormatException("assets.txt: unknown line: " + line);
                }
            }
            Engine.SceneBuilder = Build;
            Engine.PlaceholderBuilt = (key, prefab) => Complete(new List<GameObject> { prefab }, key, prefabLines, true);
        }

        /// <summary>Builds a scene's roots asleep, adds their children and set lines, then wakes them in order.</summary>
        private static void Build(int index)
        {
            List<Line> list;
            if (!roots.TryGetValue(index, out list)) return;
            var made = new List<GameObject>();
            foreach (var root in list)
            {
                var go = Engine.CreatePlaceholder(root.Path, root.Components, false, false);
                if (root.Tag != null) go.tag = root.Tag;
                go.transform.position = root.Position;
                made.Add(go);
            }
            Complete(made, null, sceneLines[index], false);
            foreach (var go in made) Engine.Wake(go);
        }

        /// <summary>
        /// The child and set lines under a prefab (key: its path) or under a scene's roots (key null):
        /// a line's path is the key, or the root's name, then the path of a child below it.
        /// </summary>
        private static void Complete(List<GameObject> made, string key, List<Line> lines, bool asset)
        {
            foreach (var line in lines)
            {
                string below;
                var root = Resolve(made, key, line.Path, out below);
                if (root == null) continue;
                if (line.Words[0] == "child")
                {
                    Transform parent = root.transform;
                    string[] parts = below.Split('/');
                    for (int i = 0; i < parts.Length - 1; i++)
                    {
                        var next = parent.Find(parts[i]);
                        if (next == null)
                        {
                            next = Engine.CreatePlaceholder(parts[i], null, asset, false).transform;
                            next.SetParent(parent, false);
                        }
                        parent = next;
                    }
                    var child = Engine.CreatePlaceholder(parts[parts.Length - 1], line.Components, asset, false);
                    child.transform.SetParent(parent, false);
                    if (line.Tag != null) child.tag = line.Tag;
                    child.transform.localPosition = line.Position;
                }
                else
                {
                    var t = below.Length == 0 ? root.transform : root.transform.Find(below);
                    if (t == null) throw new FormatException("assets.txt: no object " + line.Path);
                    if (line.Words[2] == "parent") t.SetParent(root.transform.Find(line.Words[3]), false);
                    else Apply(t, line.Words);
                }
            }
        }

        private static GameObject Resolve(List<GameObject> made, string key, string path, out string below)
        {
            below = null;
            if (key != null)
            {
                if (path != key && !path.StartsWith(key + "/")) return null;
                below = path.Length > key.Length ? path.Substring(key.Length + 1) : string.Empty;
                return made[0];
            }
            string[] parts = path.Split(new[] { '/' }, 2);
            below = parts.Length > 1 ? parts[1] : string.Empty;
            return made.Find(g => g.name == parts[0]);
        }

        private static void Apply(Transform t, string[] words)
        {
            switch (words[2])
            {
                case "position":
                    t.position = ParseVector(words[3] + "," + words[4] + "," + words[5]);
                    return;
                case "active":
                    t.gameObject.SetActive(bool.Parse(words[3]));
                    return;
                case "tag":
                    t.gameObject.tag = words[3];
                    return;
            }
            string[] member = words[2].Split('.');
            var comp = t.gameObject.GetComponent(member[0]);
            if (comp == null) throw new FormatException("assets.txt: no " + member[0] + " on " + words[1]);
            var field = comp.GetType().GetField(member[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null && field.FieldType == typeof(List<EventDelegate>))
            {
                // "<Component>.<Method>": the handler on the nearest object up the tree that carries that component.
                string[] handler = words[3].Split('.');
                Component owner = null;
                for (var p = t; p != null && owner == null; p = p.parent) owner = p.GetComponent(handler[0]);
                ((List<EventDelegate>)field.GetValue(comp)).Add(new EventDelegate((MonoBehaviour)owner, handler[1]));
                return;
            }
            var property = field == null ? comp.GetType().GetProperty(member[1]) : null;
            Type type = field != null ? field.FieldType : property.PropertyType;
            string text = string.Join(" ", words, 3, words.Length - 3);
            // A reference: "." is the object itself, else the path of an object below its root (prefab or scene root).
            Func<string, Transform> find = path => path == "." ? t : t.root.Find(path);
            if (type.IsArray && typeof(Component).IsAssignableFrom(type.GetElementType()))
            {
                // A list of references, one for each element.
                var refs = Array.CreateInstance(type.GetElementType(), words.Length - 3);
                for (int i = 3; i < words.Length; i++) refs.SetValue(find(words[i]).GetComponent(type.GetElementType()), i - 3);
                field.SetValue(comp, refs);
                return;
            }
            Transform target = typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) ? find(text) : null;
            object value = target == null ? Convert(text, type) : type == typeof(GameObject) ? (object)target.gameObject : target.GetComponent(type);
            if (field != null) field.SetValue(comp, value);
            else property.SetValue(comp, value);
        }

        public static float ParseFloat(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        private static Vector3 ParseVector(string s)
        {
            string[] p = s.Split(',');
            return new Vector3(ParseFloat(p[0]), ParseFloat(p[1]), ParseFloat(p[2]));
        }

        /// <summary>A text argument in the type a field or a parameter wants.</summary>
        public static object Convert(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return ParseFloat(text);
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Vector3)) return ParseVector(text);
            throw new FormatException("cannot give '" + text + "' as " + type.Name);
        }
    }
}
