// Stand-in for the Unity engine: Application (scene loads, the save folder, what goes to the phone).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static bool quitRequested;

        public static bool isPlaying { get { return true; } }

        /// <summary>True once the game asked to quit; the player stand-in then ends the run.</summary>
        public static bool HasQuit { get { return quitRequested; } }

        /// <summary>UNITY_PERSISTENT_DATA_PATH, else a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unityplayer");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string loadedLevelName
        {
            get { return Engine.loadedLevel < Engine.SceneNames.Count ? Engine.SceneNames[Engine.loadedLevel] : string.Empty; }
        }

        public static void LoadLevel(int index) { Engine.RequestScene(index); }

        public static void LoadLevel(string name) { Engine.RequestScene(Engine.SceneIndex(name)); }

        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestSceneAsync(Engine.SceneIndex(name)); }

        public static void Quit()
        {
            PlayerPrefs.Save();
            quitRequested = true;
            Console.WriteLine("Application.Quit");
        }

        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }
    }
}
