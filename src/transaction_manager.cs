/*
 * On Start, posts an empty form with no user id to the room-list service, logs the raw response
 * and disposes the request without parsing the response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class transaction_manager : MonoBehaviour
{
    public GameObject Header_bet;
    public GameObject Header_obj;
    public Transform Context;
    private void Start()
    {
        StartCoroutine(gettournaments());
    }
    public IEnumerator gettournaments()
    {
        var request = UnityWebRequest.Post(WebsiteURL.Resolve("https://203.0.113.10:3001/getrummyroomstourna"), new WWWForm());
        yield return request.SendWebRequest();
        Debug.LogError("request sendwebrequest = " + request.downloadHandler.text);
        request.Dispose();
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void set_bets(string data)
    {

    }
}
