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
        private class Root
        {
            public string Name;
            public string Tag;
            public Vector3 Position;
            public string[] Components;
        }

        private static readonly Dictionary<int, List<Root>> roots = new Dictionary<int, List<Root>>();
        private static readonly Dictionary<int, List<string[]>> sets = new Dictionary<int, List<string[]>>();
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
                if (colon > 0) { head = line.Substring(0, colon); tail = line.Substring(colon + 2); }
                string[] words = head.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string[] comps = tail == null ? new string[0] : tail.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                switch (words[0])
                {
                    case "scene":
                        scene = int.Parse(words[1]);
                        while (Engine.SceneNames.Count <= scene) Engine.SceneNames.Add(null);
                        Engine.SceneNames[scene] = words[2];
                        roots[scene] = new List<Root>();
                        sets[scene] = new List<string[]>();
                        break;
                    case "root":
                        var root = new Root { Name = words[1], Components = comps };
                        for (int i = 2; i < words.Length; i++)
                        {
                            if (words[i].StartsWith("tag=")) root.Tag = words[i].Substring(4);
                            if (words[i].StartsWith("pos=")) root.Position = ParseVector(words[i].Substring(4));
                        }
                        roots[scene].Add(root);
                        break;
                    case "set":
                        sets[scene].Add(words);
                        break;
                    case "prefab":
                    case "field":
                        Engine.PlaceholderComponents[words[1]] = comps;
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
        }

        /// <summary>Builds a scene's roots asleep, applies its set lines, then wakes them in order.</summary>
        private static void Build(int index)
        {
            List<Root> list;
            if (!roots.TryGetValue(index, out list)) return;
            var made = new List<GameObject>();
            foreach (var root in list)
            {
                var go = Engine.CreatePlaceholder(root.Name, root.Components, false, false);
                if (root.Tag != null) go.tag = root.Tag;
                go.transform.position = root.Position;
                made.Add(go);
            }
            foreach (var words in sets[index]) Apply(made, words);
            foreach (var go in made) Engine.Wake(go);
        }

        private static void Apply(List<GameObject> made, string[] words)
        {
            string[] path = words[1].Split(new[] { '/' }, 2);
            var go = made.Find(g => g.name == path[0]);
            var t = go == null ? null : path.Length > 1 ? go.transform.Find(path[1]) : go.transform;
            if (t == null) throw new FormatException("assets.txt: no object " + words[1]);
            if (words[2] == "position")
            {
                t.position = ParseVector(words[3] + "," + words[4] + "," + words[5]);
                return;
            }
            string[] member = words[2].Split('.');
            var comp = t.gameObject.GetComponent(member[0]);
            if (comp == null) throw new FormatException("assets.txt: no " + member[0] + " on " + words[1]);
            var field = comp.GetType().GetField(member[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(comp, Convert(string.Join(" ", words, 3, words.Length - 3), field.FieldType));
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
