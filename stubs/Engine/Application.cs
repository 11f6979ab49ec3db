// Stand-in for UnityEngine.Application, SceneManager, Resources and AudioSource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; }
        /// <summary>GAME_DATA, else ./playerdata.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA") is string d && d != "" ? d : "playerdata";
        public static void Quit() => EngineLoop.QuitRequested = true;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static Resources()
        {
            EngineLoop.Resetting += () => loaded.Clear();
        }

        /// <summary>A blank placeholder named after the asset (a prefab, a sprite, an audio clip).</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(typeof(T).Name + ":" + path, out var asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                asset = typeof(T) == typeof(GameObject) ? EngineLoop.MakePrefab(name) : (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = name;
                loaded[typeof(T).Name + ":" + path] = asset;
            }
            return (T)asset;
        }
    }

    public class AudioSource : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.LoadScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = EngineLoop.ActiveScene };
    }
}
