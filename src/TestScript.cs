/*
 * Clears all saved preferences the first time it wakes without a marker key, then lets the A and S
 * keys tween a set of images down to zero or back to full scale, each at its own random duration.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class TestScript : MonoBehaviour
{
    public Image[] childImages;

    public bool status;
    public float minSpeed;
    public float maxSpeed;

    public void Awake()
    {
        // Setting the marker right after the wipe keeps the clear from repeating on later
        // launches.
        if (!PlayerPrefs.HasKey("firsttime4"))
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("firsttime4", 1);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            StartCoroutine(ScaleDown());
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            StartCoroutine(ScaleUp());
        }
    }

    System.Collections.IEnumerator ScaleDown()
    {
        for (int i = 0; i < childImages.Length; i++)
        {
            childImages[i].transform.DOScale(0f, UnityEngine.Random.Range(minSpeed, maxSpeed));
        }
        yield return new WaitForSeconds(0.1f);
    }

    System.Collections.IEnumerator ScaleUp()
    {
        for (int i = 0; i < childImages.Length; i++)
        {
            childImages[i].transform.DOScale(1f, UnityEngine.Random.Range(minSpeed, maxSpeed));
        }
        yield return new WaitForSeconds(0.1f);
    }
}
