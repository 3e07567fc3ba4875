/*
 * Shows tournament winners as rows under Context. Start takes the winner JSON left in
 * GlobalGameManager, renders it through init and clears the string so the same result is not shown
 * again. init can also be called directly through the static instance, which Awake points at the
 * most recently created screen.
 */
using Facebook.Unity;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class tournament_winning_screen : MonoBehaviour
{
    public GameObject Winner_prefab_object;
    public static tournament_winning_screen instance;
    public Transform Context;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        Debug.Log("tournamnet_winner start = "+ GlobalGameManager.instance.tournamnet_reponce_winner);
        if (!string.IsNullOrEmpty(GlobalGameManager.instance.tournamnet_reponce_winner))
        {
            init(GlobalGameManager.instance.tournamnet_reponce_winner);
            GlobalGameManager.instance.tournamnet_reponce_winner = "";
        }
    }
    /// <summary>
    /// Clears the old rows, deserializes a JSON array and uses only the first element's data,
    /// sorted by winpos in ascending order; the array needs at least one element, or indexing [0]
    /// throws.
    /// </summary>
    public void init(string response) {
        foreach (Transform item in Context)
        {
            Destroy(item.gameObject);
        }
        List<tournamnet_winner_responce> winnerResponses = JsonConvert.DeserializeObject<List<tournamnet_winner_responce>>(response);

        var winners = winnerResponses[0].data.OrderBy(x => x.winpos);

        foreach (var winner in winners)
        {
            GameObject winnerRow = Instantiate(Winner_prefab_object, Context);
            // The row prefab has Cards, Dealer, Points and sider3 parts that do not apply to
            // winners, so they are hidden.
            winnerRow.transform.Find("Cards").gameObject.SetActive(false);
            winnerRow.transform.Find("Dealer").gameObject.SetActive(false);
            winnerRow.transform.Find("Points").gameObject.SetActive(false);
            winnerRow.transform.Find("sider3").gameObject.SetActive(false);
            // winpos and winamt are floats, so 1 prints as "1" and 2.5 prints as "2.5".
            winnerRow.transform.Find("serial_no").GetComponent<Text>().text=""+winner.winpos;
            winnerRow.transform.Find("Name_").GetComponent<Text>().text = winner.userName ?? "";
            winnerRow.transform.Find("ResultMessage").GetComponent<Text>().text ="Win";
            winnerRow.transform.Find("ResultMessage").GetComponent<Text>().color=Color.green;
            winnerRow.transform.Find("Coins").GetComponent<Text>().text = "" + winner.winamt;
        }
    }
    void Update()
    {

    }

    public class tournamnet_winner_responce
    {
     public   float status;
     public   List<tournamnet_winner_data> data;
    }
    public class tournamnet_winner_data
    {
       public  float userId;
       public  string userName;
       public  float winamt;
       public  float winpos;
    }
}
