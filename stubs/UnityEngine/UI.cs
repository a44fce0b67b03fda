// Stand-in for the game engine (UnityEngine), which can't be had here: the UI widgets that the
// scripts set, and the scene loader. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>Scenes are not written, so a loaded scene stays empty.</summary>
    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() { return active; }

        /// <summary>Destroys every scene object at the end of the frame and makes that scene the active one.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject go in EngineHost.scene)
                Object.Destroy(go);
            active = new Scene { buildIndex = sceneBuildIndex };
        }
    }
}
