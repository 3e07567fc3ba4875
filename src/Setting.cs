/*
 * Binds one toggle button to each SettingsType entry and its saved flag. A click flips and saves
 * the flag and switches background music when the music flag changes. It also opens the table
 * selection screen and fixed policy pages in the browser.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Setting : MonoBehaviour 
{
    public static Setting instance;

	public Sprite onSprite, offSprite;

	/// <summary>
	/// Copy taken from GlobalGameManager in LoadData; OnClickOnSettings writes it back after every
	/// change.
	/// </summary>
	SettingsData settingData;

	private void Awake()
	{
        instance = this;
	}

	public void LoadData()
	{
		// Each button is found at a path built from an enum name, and its flag is settings[index].
		// Enum.GetNames lists names in value order, so the second name maps to settings[1].
		string[] settingsNameTypes = Enum.GetNames(typeof(SettingsType));

		settingData = GlobalGameManager.instance.GetSettingsData();

		for(int index = 0; index < settingsNameTypes.Length; index++)
		{
			Button settingButton = transform.Find("Panel/" + settingsNameTypes[index] + "/Music/ToggleButton").gameObject.GetComponent<Button>();
			// Copying the loop variable gives each listener its own index instead of the final
			// loop value.
			int i = index;
			Image buttonImage = settingButton.gameObject.GetComponent<Image>();
			settingButton.onClick.AddListener(()=>OnClickOnSettings(i, buttonImage));

			// The listener is still added when the settings array is null; only the sprite is left
			// unchanged.
			if(settingData.settings == null)
			{
				Debug.LogError("Null Reference Exception found settingData is null ");
				continue;
			}
			
			if(!settingData.settings[index])
			{
				buttonImage.sprite = offSprite;
			}
			else
			{
				buttonImage.sprite = onSprite;
			}
		}
	}

	public void OnClickOnSettings(int settingsIndex, Image buttonImage)
	{
		// The flag is flipped and saved before the sprite and sound react to it.
		settingData.settings[settingsIndex] = !settingData.settings[settingsIndex];
		GlobalGameManager.instance.SetSettingsData(settingData);
		if(!settingData.settings[settingsIndex])
		{
			buttonImage.sprite = offSprite;
		}
		else
		{
			buttonImage.sprite = onSprite;
		}

		// Only MUSIC has an effect beyond the sprite.
		switch((SettingsType)settingsIndex)
		{
			case SettingsType.MUSIC:
				SoundManager.instance.ToggleBgMusic(settingData.settings[(int)SettingsType.MUSIC]);
				break;
			default:
				break;
		}
		SoundManager.instance.PlayClickSound();
	}

	public void OnClickOnTable()
	{
		SoundManager.instance.PlayClickSound();
		if(MainMenuController.instance != null)
		{
			// The button lock stops a second tap from opening the table screen twice while screens
			// change.
			if(MainMenuController.instance.IsButtonLock())
			return;

			MainMenuController.instance.ToggleButtonLock(true);
			MainMenuController.instance.ToggleScreen(ScreenType.TABLE_SELECTION, true);
			MainMenuController.instance.DestroyOldScreens(ScreenType.SETTINGS, true);
		}
	}

	void Start()
	{
		// Start calls it once; each call adds one more listener to every button.
		LoadData();
	}

	public void OnBackButtonClicked()
	{
		gameObject.SetActive(false);
	}
	
	public void TermAndCondition()
	{
		// Each of these three methods opens a fixed web page in the system browser.
		Application.OpenURL("https://cardgame.example/terms-and-conditions.html");
	}

	public void PrivatePolicy()
	{
		Application.OpenURL("https://cardgame.example/privacy-policy.html");
	}

	public void RefundPolicy()
	{
		Application.OpenURL("https://cardgame.example/refund-policy.html");
	}
}
