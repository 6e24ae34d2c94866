// A stand-in for the Unity engine: the scene loader and UI text.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static System.Action[] builders;
        internal static int? asked;
        public static void LoadSceneAsync(int sceneBuildIndex) => asked = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}
