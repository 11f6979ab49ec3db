// Stand-in for UnityEngine.Application, SceneManager, Resources (prefab files: see PrefabFile) and AudioSource.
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

        /// <summary>A prefab from its file under Resources (see PrefabFile), else a blank placeholder named after the asset
        /// (a prefab, a sprite, an audio clip).</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(typeof(T).Name + ":" + path, out var asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                asset = typeof(T) == typeof(GameObject) ? PrefabFile.Load(path, name) ?? EngineLoop.MakePrefab(name) : (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = name;
                loaded[typeof(T).Name + ":" + path] = asset;
            }
            return (T)asset;
        }

        /// <summary>One of the engine's own assets (the Arial font): blank, named.</summary>
        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }

    /// <summary>Nothing is heard: a source keeps the clip it was given.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public void Play() { }
    }

    public class AudioClip : Object { }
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
