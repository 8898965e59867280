// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): scenes are built by the builders the start registers by name.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Engine.ActiveScene;
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName, false);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(sceneName, true);

        internal static void RaiseSceneLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void ClearEvents() => sceneLoaded = null;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.Networking
{
    /// <summary>Only named by a using directive in the game's scripts.</summary>
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Rendering
{
    /// <summary>Only named by a using directive in the game's scripts.</summary>
    internal static class NamespaceMarker { }
}
