// Stand-in for UnityEngine.SceneManagement (Unity engine): one scene; LoadScene destroys the root objects
// not marked DontDestroyOnLoad (the host then builds the next scene's objects) and raises sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return true; } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        static Scene s_Active = new Scene { name = "Main", buildIndex = 0 };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCount { get { return 1; } }
        public static Scene GetActiveScene() { return s_Active; }
        public static void LoadScene(int sceneBuildIndex) { Load(new Scene { name = "Scene" + sceneBuildIndex, buildIndex = sceneBuildIndex }, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Load(new Scene { name = sceneName, buildIndex = -1 }, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        static void Load(Scene scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) Runtime.UnloadScene();
            s_Active = scene;
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
