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
    public void init(string responce) {
        foreach (Transform item in Context)
        {
            Destroy(item.gameObject);
        }
        List<tournamnet_winner_responce> responce_obj = JsonConvert.DeserializeObject<List<tournamnet_winner_responce>>(responce);

        var list_ = responce_obj[0].data.OrderBy(x => x.winpos);

        foreach (var item in list_)
        {
            GameObject winner_list_prefab = Instantiate(Winner_prefab_object, Context);
            winner_list_prefab.transform.Find("Cards").gameObject.SetActive(false);
            winner_list_prefab.transform.Find("Dealer").gameObject.SetActive(false);
            winner_list_prefab.transform.Find("Points").gameObject.SetActive(false);
            winner_list_prefab.transform.Find("sider3").gameObject.SetActive(false);
            winner_list_prefab.transform.Find("serial_no").GetComponent<Text>().text=""+item.winpos;
            winner_list_prefab.transform.Find("Name_").GetComponent<Text>().text = item.userName ?? "";
            winner_list_prefab.transform.Find("ResultMessage").GetComponent<Text>().text ="Win";
            winner_list_prefab.transform.Find("ResultMessage").GetComponent<Text>().color=Color.green;
            winner_list_prefab.transform.Find("Coins").GetComponent<Text>().text = "" + item.winamt;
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
