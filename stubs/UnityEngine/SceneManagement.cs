// Stand-in for the Unity engine: scene loading, with scenes that the host builds in code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        /// <summary>
        /// Host only, no Unity member: registers the code that builds a scene under its name, as Unity's
        /// build settings list the scenes.
        /// </summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Loads at the end of the frame; called by the host between frames, it loads at once.
        public static void LoadScene(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' is not registered, so it can't be loaded.");
                return;
            }
            pending = sceneName;
            if (!Engine.inFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject go in Engine.scene.ToList()) Engine.Remove(go);
            Engine.destroyQueue.Clear();
            scenes[name]();
        }

        public static Scene GetActiveScene() => new Scene();
    }

    public struct Scene
    {
        public GameObject[] GetRootGameObjects() => Engine.scene.Where(go => go.transform.parent == null).ToArray();
    }
}
