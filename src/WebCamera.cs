using UnityEngine;

/// <summary>
/// The device camera for the identity photos: StartCamera opens it, TakePic copies the current
/// picture into a new texture and StopCamera closes it.
/// </summary>
public class WebCamera : MonoBehaviour
{
    public static WebCamera instance;
    private WebCamTexture webCamTexture;

    void Awake()
    {
        instance = this;
    }

    public void StartCamera()
    {
        if (webCamTexture == null)
        {
            webCamTexture = new WebCamTexture();
        }
        if (!webCamTexture.isPlaying)
        {
            webCamTexture.Play();
        }
    }

    public void TakePic(out Texture2D tex)
    {
        StartCamera();
        tex = new Texture2D(webCamTexture.width, webCamTexture.height);
        for (int y = 0; y < webCamTexture.height; y++)
        {
            for (int x = 0; x < webCamTexture.width; x++)
            {
                tex.SetPixel(x, y, webCamTexture.GetPixel(x, y));
            }
        }
        tex.Apply();
    }

    public void StopCamera()
    {
        if (webCamTexture != null && webCamTexture.isPlaying)
        {
            webCamTexture.Stop();
        }
    }
}
