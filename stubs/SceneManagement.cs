// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the host registers a builder
// for each scene name; a load takes effect at the end of the frame. Not Unity: a plain stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new();
        static Scene active;
        static string requested;

        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            requested = sceneName;
        }

        // The old scene's objects go, then the new scene's builder runs.
        internal static void LoadRequested()
        {
            if (requested == null)
            {
                return;
            }
            Engine.Clear();
            active.name = requested;
            requested = null;
            Console.WriteLine($"[scene] {active.name}");
            builders[active.name]();
        }
    }
}
