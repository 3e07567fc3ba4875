/*
 * Debug helper: pressing T parses the two time strings and logs their difference in seconds, the
 * first one's year and value.
 */
using System;
using UnityEngine;

public class Test : MonoBehaviour
{
    public string time;
    public string time2;

    private void OnEnable()
    {
       
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {

            var oldTime = DateTime.Parse(time);


            Debug.Log((DateTime.Parse(time) - DateTime.Parse(time2)).TotalSeconds);
            Debug.Log(oldTime.Year);
            Debug.Log(oldTime);
        }
 
    }
}
