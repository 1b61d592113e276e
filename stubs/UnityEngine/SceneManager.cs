// Stand-in for the Unity engine: scenes are built by the host's code, registered by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads a registered scene at the end of the frame, keeping DontDestroyOnLoad objects.
    /// </summary>
    public static class SceneManager {

        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;
        public static string current;

        public static void Register(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        /// <summary>
        /// Removes all but DontDestroyOnLoad objects, builds the scene now and awakes it.
        /// </summary>
        public static void Build(string sceneName)
        {
            pending = null;
            Action build;
            if (!scenes.TryGetValue(sceneName, out build))
            {
                Application.Print("error no scene " + sceneName);
                return;
            }
            foreach (GameObject found in GameObject.all.ToArray())
            {
                if (!found.keep)
                {
                    found.destroyed = true;
                    GameObject.all.Remove(found);
                }
            }
            current = sceneName;
            Application.Print("scene " + sceneName);
            build();
            Application.WakeAll();
        }

        internal static void LoadPending()
        {
            if (pending != null) { Build(pending); }
        }
    }
}
