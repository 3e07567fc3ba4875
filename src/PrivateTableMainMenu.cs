/*
 * Lets the player pick a display name and avatar for a private table, then passes control to the
 * main menu. Start fills nameField from the profile, spawns one button per avatar sprite named by
 * its index and selects avatar 0. OnClickOnPlay saves the name and fires CREATE_ROOM or JOIN_ROOM
 * according to isCreate, which OnSelectMode sets.
 */
using UnityEngine;
using UnityEngine.UI;
public class PrivateTableMainMenu : MonoBehaviour
{
    [SerializeField]
    bool isCreate;
    public GameObject avtarPrefab;
    public Transform container;
    public InputField nameField;
    public void OnClickOnPlay()
    {
        GlobalGameManager.instance.privateUserName = nameField.text;
        if (isCreate)
        {
            MainMenuController.instance.HandleUiEvents(MainMenuButtonEvent.CREATE_ROOM);
        }
        else
        {
            MainMenuController.instance.HandleUiEvents(MainMenuButtonEvent.JOIN_ROOM);
        }
    }
    private void OnSelectAvtar(int index)
    {
        GlobalGameManager.instance.privateAvtarIndex=index+"";
        for (int i = 0; i < container.childCount; i++)
        {
            // The marker shows only on the child whose name equals the index, which relies on
            // Start naming each avatar after its index.
            container.GetChild(i).Find("Select").gameObject.SetActive(container.GetChild(i).name == index+"");
        }
    }
    public void OnSelectMode(bool iscreate)
    {
        isCreate = iscreate;
    }
    private void Start()
    {        
        nameField.text = GlobalGameManager.instance.GetPlayerPersonalDetails().userName;
        for (int i = 0; i < GlobalGameManager.instance.avatarSprites.Length; i++)
        {
            GameObject avatar = Instantiate(avtarPrefab, container);
            avatar.transform.Find("Mask/Photo").GetComponent<Image>().sprite = GlobalGameManager.instance.avatarSprites[i];
            avatar.name = i + "";
            // A per-iteration copy, so each listener captures its own index rather than the shared
            // loop variable.
            int avatarIndex = i;
            avatar.GetComponent<Button>().onClick.AddListener(() => 
            {
                OnSelectAvtar(avatarIndex);
            });
        }
        OnSelectAvtar(0);
    }
}
