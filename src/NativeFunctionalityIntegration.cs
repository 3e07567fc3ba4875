/*
 * Wraps native device features, including sharing, toasts, rating, screenshots and an in-app web
 * view, and runs Android permission prompts on first launch. Permissions are asked one at a time
 * from a stack: a request takes the app out of focus, and OnApplicationFocus pops the next one
 * when focus returns. PlayerPrefs keys mark the first-run prompts as started so they are not
 * repeated. The web view is a prefab instance created on demand, and any earlier instance is
 * destroyed before a new one loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class NativeFunctionalityIntegration : MonoBehaviour {

    Queue<int> callerIds = new Queue<int>();

    [SerializeField]
    [Header("Share Sheet Properties")]
    eShareOptions[] m_excludedOptions = new eShareOptions[0];
    public GameObject webViewPrefab;

    WebView webViewObject;

    public static NativeFunctionalityIntegration _instance;
    /// <summary>
    /// Looks up the scene object only while _instance is null, then reuses it.
    /// </summary>
    public static NativeFunctionalityIntegration SharedInstance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(NativeFunctionalityIntegration)) as NativeFunctionalityIntegration;
            }
            return _instance;
        }
    }


    public const string SMS_READ = "android.permission.READ_SMS";
    /// <summary>
    /// Pop order is the reverse of the push order: READ_SMS first, then RECEIVE_SMS, Microphone and
    /// external storage write.
    /// </summary>
    Stack<string> permissions = new Stack<string>();
    /// <summary>
    /// True while prompts are pending; it gates both the focus handler and the recursion in
    /// AskForPermissions.
    /// </summary>
    bool isItPermissionTime;
    string nextPermission;


    private void Awake()
    {
        // The key is set straight after the prompts start, so an interrupted sequence is not
        // restarted on a later launch.
        if (!PlayerPrefs.HasKey("writeexternalpermission"))
        {
            OpenAllPermissions();
            PlayerPrefs.SetInt("writeexternalpermission", 2);
        }

        // Webcam access is requested at most once, again marked by a PlayerPrefs key.
        if (!PlayerPrefs.HasKey("writecamerapermission"))
        {
            PlayerPrefs.SetInt("writecamerapermission", 2);
            if (Application.HasUserAuthorization(UserAuthorization.WebCam))
            {
                Debug.Log("webcam found");
            }
            else
            {
                Application.RequestUserAuthorization(UserAuthorization.WebCam);
            }
        }
    }

    private void OpenAllPermissions() {
        isItPermissionTime = true;
        CreatePermissionList();
    }

    private void CreatePermissionList()
    {
        permissions = new Stack<string>();
        permissions.Push(Permission.ExternalStorageWrite);
        permissions.Push(Permission.Microphone);
        permissions.Push("android.permission.RECEIVE_SMS");
        permissions.Push(SMS_READ);
        AskForPermissions();
    }


    /// <summary>
    /// Pops one permission. If it is not granted, it requests it and waits for focus to return; if
    /// it is already granted, it recurses at once to the next. An empty stack ends the sequence by
    /// clearing the flag.
    /// </summary>
    void AskForPermissions() {

        if (permissions == null || permissions.Count <= 0)
        {
            isItPermissionTime = false;
            return;
        }

        nextPermission = permissions.Pop();

        if (nextPermission == null)
        {
            isItPermissionTime = false;
            return;
        }

        if (!Permission.HasUserAuthorizedPermission(nextPermission))
        {
            Permission.RequestUserPermission(nextPermission);
        }
        else
        {
             if (isItPermissionTime) { AskForPermissions(); }
        }

        Debug.Log("Unity>> permission " + nextPermission + "  status ;" + Permission.HasUserAuthorizedPermission(nextPermission));
    }

    private void OnApplicationFocus(bool focus)
    {
        Debug.Log("Unity>> focus ....  " + focus + "   isPermissionTime : " + isItPermissionTime);

        // Regaining focus after a permission dialog moves to the next permission; a denied one was
        // already popped and is not asked again.
        if (focus && isItPermissionTime)
        {
            AskForPermissions();
        }
    }

    public void showToastMessage(string msg)
	{
        NativeDevice.ShowToast(msg);
	}

    public void ShareGameLink()
    {
        NativeDevice.Share(GameConstants.GAME_PORTAL_URL);
    }

    public void ShareRoomCode(string roomCode)
    {
        NativeDevice.Share(roomCode);
    }

    public void ShareReferalCode(string code)
    {
        NativeDevice.Share(code);
    }

    public void giveRatings()
    {
        NativeDevice.AskForRating();
    }

    public void CloseWebView()
    {
        UnLoadWebView();
    }
    public void OpenWebView(string urlToLoad)
    {
        StartCoroutine(WaitAndLoadUrl(urlToLoad));
    }

    private void SetFrame()
    {

    }

    private void SetFullScreenFrame()
    {

    }

    IEnumerator WaitAndLoadUrl(string urlToLoad)
    {
        // The short delay runs before the web view is created and the URL is loaded.
        yield return new WaitForSeconds(.1f);
        LoadWebView();
        webViewObject.LoadRequest(urlToLoad);
    }

    /// <summary>
    /// After the frame ends, it writes the screen as a PNG to a fixed file name under
    /// persistentDataPath, overwriting earlier shots, and passes the path to the handler. If any
    /// step throws, the handler is not called.
    /// </summary>
    IEnumerator saveScreenshotToSDCard(Action<string> completionHandler)
    {
        yield return new WaitForEndOfFrame();
        try
        {
            Texture2D myScreenShotImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            myScreenShotImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            byte[] bytes = myScreenShotImage.EncodeToPNG();
            Destroy(myScreenShotImage);
            string filename = Path.Combine(Application.persistentDataPath, "myImage.png");
            File.WriteAllBytes(filename, bytes);
            completionHandler(filename);
        }
        catch (Exception)
        {
        }
    }


    public void TakeScreenShot()
    {

        StartCoroutine(TakeSnapshot(Screen.width, Screen.height));
    }

    /// <summary>
    /// Keeps only the newest capture: the previous texture is destroyed before myImage is replaced.
    /// </summary>
    public IEnumerator TakeSnapshot(int width, int height)
    {

        yield return new WaitForEndOfFrame();

        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, true);
        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texture.Apply();
        if (myImage != null)
            Destroy(myImage);
        myImage = texture;
    }

    Texture2D myImage;

    public void PlayVideoFromURL(string m_videoURL)
    {
    }

    public void ChoosePhotoFromGallary(Action<Sprite> callBackMethod)
    {

    }

    Action<Sprite> imagePickCallBackMethod;
    public GameObject mainCanvas;

    public void LoadImageFromGallary(Action<Sprite> callBackMethod, string imgName)
    {

    }

    /// <summary>
    /// Point-filters into a temporary RenderTexture and reads it back into a new texture that the
    /// caller owns. It also sets the source's filterMode to Point, and it leaves
    /// RenderTexture.active as null, not as the earlier target.
    /// </summary>
    public static Texture2D Resize(Texture2D source, int newWidth, int newHeight)
    {
        source.filterMode = FilterMode.Point;
        RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
        rt.filterMode = FilterMode.Point;
        RenderTexture.active = rt;
        Graphics.Blit(source, rt);
        Texture2D nTex = new Texture2D(newWidth, newHeight);
        nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
        nTex.Apply();
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);
        return nTex;
    }

    public string ImageName;

    /// <summary>
    /// Destroying the old instance first keeps at most one web view alive.
    /// </summary>
    private void LoadWebView()
    {
        UnLoadWebView();
        GameObject newWebView = Instantiate(webViewPrefab, Vector3.zero, Quaternion.identity);
        webViewObject = newWebView.GetComponent<WebView>();
    }

    private void DidFinishEvaluatingJavaScriptEvent(WebView _webview, string _result)
    {
    }

    private void DidReceiveMessageEvent(WebView _webview, WebViewMessage _message)
    {

    }
    /// <summary>
    /// Safe to call when no web view exists; the field is cleared so a later load starts fresh.
    /// </summary>
    public void UnLoadWebView()
    {

        if (webViewObject != null)
        {
            Destroy(webViewObject.gameObject);
            webViewObject = null;
        }
    }



}
