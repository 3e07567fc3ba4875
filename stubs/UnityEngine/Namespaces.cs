// Stand-in for Unity (UnityEngine.SceneManagement, UnityEngine.Rendering): namespaces the game imports.
namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        public static int sceneCount => 1;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
