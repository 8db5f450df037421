// Headless stand-in for UnityEngine.SceneManagement (not Unity): the active scene and scene loads,
// which EngineLoop carries out from what the host registered under the scene's name.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A loaded scene.
    /// </summary>
    public struct Scene
    {
        internal Scene(string name) => this.name = name;

        public string name { get; }
    }

    /// <summary>
    /// Loads scenes by name; a load replaces every object that is not DontDestroyOnLoad.
    /// </summary>
    public static class SceneManager
    {
        private static string _activeScene = "Scene";

        public static Scene GetActiveScene() => new Scene(_activeScene);

        internal static void SetActiveScene(string name) => _activeScene = name;

        public static void LoadScene(string sceneName) => EngineLoop.RequestSceneLoad(sceneName, false);

        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineLoop.RequestSceneLoad(sceneName, true);
    }
}
