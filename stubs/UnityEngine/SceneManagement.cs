// Stand-in for UnityEngine.SceneManagement: scenes from the host's build list, loaded at the next frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        internal Scene(Engine.SceneInfo info)
        {
            name = info?.Name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);

        public static void LoadScene(int sceneBuildIndex) => Engine.QueueLoad(sceneBuildIndex, null, LoadSceneMode.Single);

        public static void LoadScene(string sceneName) => Engine.QueueLoad(-1, sceneName, LoadSceneMode.Single);

        /// <summary>
        /// Returns nothing, whereas Unity returns an AsyncOperation to follow the load.
        /// </summary>
        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Engine.QueueLoad(-1, sceneName, mode);

        public static void UnloadSceneAsync(string sceneName) => Engine.QueueUnload(sceneName);
    }
}
