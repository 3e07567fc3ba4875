/*
 * Persists across scene loads and, when the device has no network at startup, activates a dialog
 * canvas whose handlers quit the app or remove this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectionLostController : MonoBehaviour
{

    public GameObject canvas;


    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject.transform.gameObject);
        // Checked only once, at Start.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.showDialog();
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void destroy()
    {
        if (gameObject != null)
        {
            DestroyImmediate(gameObject);
        }
    }

    public void showDialog()
    {
        canvas.SetActive(true);
    }
    public void closeApp()
    {
        Application.Quit();
    }

}
