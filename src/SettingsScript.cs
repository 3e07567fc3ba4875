/*
 * Wires the settings toggles and keeps them in step with the stored settings. LoadData finds one
 * ToggleButton per SettingsType name and sets its sprite from GlobalGameManager's settings. Each
 * click flips a flag, saves the settings and updates the sprite. The settings array is indexed in
 * SettingsType order.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScript : MonoBehaviour {
	public static SettingsScript instance;
	public Sprite onSprite;
	public Sprite offSprite;

	SettingsData settingData;

	void Awake() {
		instance = this;
	}

	void Start() {
		LoadData();
	}

	//Load initial data ,settings are default at first run
	public void LoadData() {
		string[] buttonTypes = System.Enum.GetNames(typeof(SettingsType));

		settingData = GlobalGameManager.instance.GetSettingsData();

		for (int i = 0; i < buttonTypes.Length; i++) {
			Button tempButton 	= transform.Find("Black_BG/"+buttonTypes[i]+"/ToggleButton").gameObject.GetComponent<Button>();
			// A per-iteration copy of i, since a lambda capturing the loop variable itself would
			// see its final value.
			int tempIndex   	= i;
			Image tempButtonImage = tempButton.gameObject.GetComponent<Image>();
			tempButton.onClick.AddListener(()=> OnClickOnSettings(tempIndex,tempButtonImage));

			if (settingData.settings == null) { Debug.LogError ("Null Reference Exception found settingData is null "); } else {
				if (!settingData.settings [i]) {
					tempButtonImage.sprite = offSprite;
				} else
					tempButtonImage.sprite = onSprite;
			}
		}

	}
	public void OnClickOnSettings(int settingsIndex,Image buttonImage) {

		settingData.settings[settingsIndex] = !settingData.settings[settingsIndex];

		GlobalGameManager.instance.SetSettingsData(settingData);

		if (!settingData.settings [settingsIndex])
			buttonImage.sprite = offSprite;
		else
			buttonImage.sprite = onSprite;

		// Only the music setting needs an immediate effect, turning the background music on or
		// off.
		if (settingsIndex == (int)SettingsType.MUSIC) {
			SoundManager.instance.ToggleBgMusic(settingData.settings[settingsIndex]);
		}

		SoundManager.instance.PlayClickSound ();

	}

	public void OnClickOnTable () {
		SoundManager.instance.PlayClickSound ();

		if(MainMenuController.instance != null) {
			if(MainMenuController.instance.IsButtonLock())
				return;
			MainMenuController.instance.ToggleButtonLock(true);

			MainMenuController.instance.ToggleScreen(ScreenType.TABLE_SELECTION,true,true);
			MainMenuController.instance.DestroyOldScreens(ScreenType.SETTINGS,true);
		}	
	}
}
