// Plain stand-in of the Unity engine written for this project: UnityEngine.SceneManagement (scene loading by name, active scene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name { get { return _name ?? ""; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }
        // Replaces the active scene at the end of the frame (see EngineHost.RegisterScene).
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
