using UnityEngine;

public class LoggerBridge : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void doLog(string msg) 
    {
        // Passes the text unchanged to the Unity console.
        Debug.Log(msg);
    }
}
