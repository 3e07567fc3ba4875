// Stand-in for Unity (UnityEngine): Animator members that the lobby's scroll cells call, and the Resources folders
// that a scene setup fills (the project's Resources assets).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator
    {
        public static int StringToHash(string name) => name.GetHashCode();
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            parameters["state"] = stateNameHash;
            parameters["normalizedTime"] = normalizedTime;
        }
    }

    public static partial class Resources
    {
        /// <summary>The assets under each Resources path; a path not set here holds nothing.</summary>
        public static readonly Dictionary<string, Object[]> folders = new Dictionary<string, Object[]>();
    }
}
