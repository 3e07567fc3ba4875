// Stand-in for the device that Unity and the native plug-in drive: Android's permission dialogs and the user's
// authorization (a dialog is answered on the next frame with Permission.userGrants, then the app gets its focus back),
// the plug-in's web view, share sheet, toast and store rating (NativeDevice keeps what it was asked to show), the
// render target that a screenshot reads, and GUISkin. Plain: nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Android;
using UnityStandIn;

namespace UnityEngine
{
    public enum UserAuthorization { WebCam = 1 }
    public enum FilterMode { Point }

    public static partial class Application
    {
        public static readonly HashSet<UserAuthorization> userAuthorizations = new HashSet<UserAuthorization>();
        public static bool HasUserAuthorization(UserAuthorization mode) => userAuthorizations.Contains(mode);
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            if (Permission.userGrants) userAuthorizations.Add(mode);
            return new AsyncOperation();
        }

        /// <summary>Sends OnApplicationFocus to every active behaviour, as when a system dialog opens or closes.</summary>
        internal static void Focus(bool focus)
        {
            foreach (MonoBehaviour mb in Scene.AllComponents().OfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled).ToList())
            {
                MethodInfo method = mb.GetType().GetMethod("OnApplicationFocus", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
                try { method?.Invoke(mb, new object[] { focus }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }

    public partial class Texture { public FilterMode filterMode; }
    public partial class RenderTexture : Texture
    {
        public static RenderTexture active;
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture { width = width, height = height };
        public static void ReleaseTemporary(RenderTexture temp) { }
    }
    public static partial class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }
    public partial class GUISkin : ScriptableObject { }
}

namespace UnityEngine.Android
{
    public static partial class Permission
    {
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";
        public const string Microphone = "android.permission.RECORD_AUDIO";

        /// <summary>The user's answer to every dialog.</summary>
        public static bool userGrants = true;
        public static readonly List<string> requested = new List<string>();
        public static readonly HashSet<string> granted = new HashSet<string>();
        public static readonly HashSet<string> denied = new HashSet<string>();

        public static bool HasUserAuthorizedPermission(string permission) => granted.Contains(permission);

        public static void RequestUserPermission(string permission)
        {
            requested.Add(permission);
            Frame.Post(() =>
            {
                Application.Focus(false);
                (userGrants ? granted : denied).Add(permission);
                Application.Focus(true);
            });
        }
    }
}

namespace VoxelBusters.NativePlugins
{
    public static partial class NativeDevice
    {
        /// <summary>The open native web views, each with the page it shows.</summary>
        public static readonly Dictionary<object, string> webViews = new Dictionary<object, string>();
        public static readonly List<string> shared = new List<string>();
        public static readonly List<string> toasts = new List<string>();
        public static int ratingsAsked;

        public static void LoadWebPage(object view, string url) => webViews[view] = url;
        public static void CloseWebPage(object view) => webViews.Remove(view);
        public static void Share(string text) => shared.Add(text);
        public static void ShowToast(string message) => toasts.Add(message);
        public static void AskForRating() => ratingsAsked++;
    }
}
