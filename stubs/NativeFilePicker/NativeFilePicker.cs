// Stand-in for NativeFilePicker, a device file picker: permission Granted; PickFile answers the path that a test
// sets (NativeFilePicker.nextPickedPath), else the pick is cancelled (null).
namespace NativeFilePickerNamespace
{
    /// <summary>The namespace that the game imports beside the global picker class.</summary>
    public static class PickerInfo { }
}

public static class NativeFilePicker
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }
    public delegate void FilePickedCallback(string path);

    public static string nextPickedPath;

    public static bool IsFilePickerBusy() => false;
    public static Permission CheckPermission(bool readPermissionOnly = false) => Permission.Granted;
    public static Permission RequestPermission(bool readPermissionOnly = false) => Permission.Granted;
    public static void OpenSettings() { }
    public static string ConvertExtensionToFileType(string extension) => extension;

    public static Permission PickFile(FilePickedCallback callback, params string[] allowedFileTypes)
    {
        string path = nextPickedPath;
        nextPickedPath = null;
        callback(path);
        return Permission.Granted;
    }
}
