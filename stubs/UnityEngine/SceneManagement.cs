// Stand-in for the Unity engine's scene manager: scenes come from the host's build list and
// builder (EngineHost), and a load is applied before the next frame. Not the engine.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
    }

    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => EngineHost.ActiveScene;

        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(EngineHost.SceneIndex(sceneName));

        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.RequestLoadAsync(EngineHost.SceneIndex(sceneName));

        /// <summary>Each handler is called on its own, so one that throws is logged and the rest still run.</summary>
        internal static void RaiseSceneLoaded(Scene scene)
        {
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new System.Delegate[0])
            {
                try
                {
                    handler(scene, LoadSceneMode.Single);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ClearSceneLoaded() => sceneLoaded = null;
    }
}
