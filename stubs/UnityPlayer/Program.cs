// Stand-in for the Unity player: loads scene 0, runs frames of 1/30 s and plays the part of the phone's
// screen and touch, one command a line from standard input (see the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityPlayer
{
    public static class Program
    {
        /// <summary>A new run: the engine emptied, the table loaded, scene 0 loaded.</summary>
        public static void Boot()
        {
            Engine.Reset();
            AssetTable.Load();
            Engine.LoadScene(0);
        }

        public static int Main(string[] args)
        {
            Boot();
            string line;
            while (!Application.HasQuit && (line = Console.In.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                string output = Execute(line);
                if (output.Length > 0) Console.Write(output);
            }
            return 0;
        }

        /// <summary>Runs one command and gives what it prints.</summary>
        public static string Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return string.Empty;
            try
            {
                switch (words[0])
                {
                    case "wait":
                        Engine.Run(AssetTable.ParseFloat(words[1]));
                        return string.Empty;
                    case "touch":
                    case "drag":
                        Input.SetTouch(new Vector2(AssetTable.ParseFloat(words[1]), AssetTable.ParseFloat(words[2])));
                        Engine.Frame();
                        return string.Empty;
                    case "release":
                        Input.ReleaseTouch();
                        Engine.Frame();
                        return string.Empty;
                    case "show":
                        return Show();
                    case "call":
                        return Call(words);
                    default:
                        return "unknown command: " + words[0] + "\n";
                }
            }
            catch (Exception e)
            {
                return (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e) + "\n";
            }
        }

        /// <summary>call Component[#n] Method args: a public method (as a button's handler is) of the n-th (from 1) active component of that type.</summary>
        private static string Call(string[] words)
        {
            string[] target = words[1].Split('#');
            int n = target.Length > 1 ? int.Parse(target[1]) : 1;
            Type type = Engine.FindType(target[0]);
            if (type == null) return "no such component type: " + target[0] + "\n";
            Object[] found = Object.FindObjectsOfType(type);
            if (found.Length == 0)
            {
                // None active: a button may be wired to a handler on a hidden panel (e.g. the daily offer's InitPanel).
                var hidden = new List<Object>();
                foreach (var go in Object.FindObjectsOfType<GameObject>())
                    if (go.transform.parent == null)
                        foreach (var c in go.GetComponentsInChildren<Component>(true)) if (type.IsInstanceOfType(c)) hidden.Add(c);
                found = hidden.ToArray();
            }
            if (found.Length < n) return "no active " + words[1] + "\n";
            var args = new List<string>(words).GetRange(3, words.Length - 3);
            MethodInfo method = null;
            for (var t = type; t != null && method == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (m.Name == words[2] && m.GetParameters().Length == args.Count) { method = m; break; }
            if (method == null) return "no method " + words[2] + " with " + args.Count + " arguments on " + target[0] + "\n";
            var parameters = method.GetParameters();
            var values = new object[args.Count];
            for (int i = 0; i < values.Length; i++) values[i] = AssetTable.Convert(args[i], parameters[i].ParameterType);
            method.Invoke(found[n - 1], values);
            return string.Empty;
        }

        /// <summary>The screen as text: views, boxes, labels, sprites, bars and sliders of active objects.</summary>
        private static string Show()
        {
            var text = new StringBuilder();
            text.AppendLine("== scene " + Application.loadedLevelName + ", t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture));
            foreach (var go in Object.FindObjectsOfType<GameObject>())
                if (go.transform.parent == null) Describe(go.transform, go.name, text);
            return text.ToString();
        }

        private static void Describe(Transform t, string path, StringBuilder text)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var c in t.GetComponents<Component>())
            {
                string line = null;
                if (c is ViewBase) line = "[view " + c.GetType().Name + "]";
                else if (c is MsgBoxBase) line = "[box " + c.GetType().Name + "]";
                else if (c is UILabel) line = ((UILabel)c).text == null || ((UILabel)c).text.Length == 0 ? null : "\"" + ((UILabel)c).text + "\"";
                else if (c is UISprite) line = string.IsNullOrEmpty(((UISprite)c).spriteName) ? null : "sprite " + ((UISprite)c).spriteName + (((UISprite)c).fillAmount < 1 ? " fill " + ((UISprite)c).fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "");
                else if (c is UIProgressBar) line = (c is UISlider ? "slider " : "bar ") + ((UIProgressBar)c).value.ToString("0.00", CultureInfo.InvariantCulture);
                if (line != null) text.AppendLine(path + ": " + line);
            }
            foreach (Transform child in t) Describe(child, path + "/" + child.name, text);
        }
    }
}
