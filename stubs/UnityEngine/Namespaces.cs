// Stand-in for Unity (UnityEngine.SceneManagement, UnityEngine.Rendering): namespaces the game imports.
namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { }
}
