/*
 * Erases every saved PlayerPrefs key as soon as this object starts.
 */
using UnityEngine;

public class DummyScript : MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.DeleteAll();
    }
}
