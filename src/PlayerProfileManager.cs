/*
 * Drives the player profile panel. It switches between sub-screens, loads referral, game and
 * transaction history into row lists, validates KYC, bank, profile and withdraw input, and turns
 * server replies into UI state. Most web requests send the shared OnServerResponseFound callback,
 * which branches on RequestType. A refresh runs as a chain: UpdateData sends a Login request, the
 * Login branch fills playerPersonalDetails and the wallet texts, then calls GetKYCStatus, whose
 * reply fills kycStatus and UpdateKYCUI. Profile updates instead post a form and poll it in the
 * WaitForFormData coroutine. KYC and profile textures are kept in GlobalGameManager, so they
 * outlive this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileManager : MonoBehaviour
{
	/// <summary>
	/// Set in OnEnable and cleared in OnDisable, so it is non-null only while this component is
	/// enabled.
	/// </summary>
	public static PlayerProfileManager instance;

	/// <summary>
	/// Indexed by currentScreenIndex. Index 2 must hold the KYC summary and index 3 the bank form,
	/// because UpdateKYCUI and OnBankDetailsSubmit look up children there by name. Indices 5, 6 and
	/// 9 start data loads in ActivateOnlyOneScreen.
	/// </summary>
	public GameObject[] subScreens;

	/// <summary>
	/// Replaced as a whole by each successful GetKycDetails reply. OnClickRedeemAmount reads
	/// isKycVerified and isBankVerified from it.
	/// </summary>
	public KYCStatus kycStatus;

	public Image profileImage;

	[Header("Account Details.....")]
	public Text userNameText;

	public Text Account_id_txt;

	public Text Mobile_no_Text;

	public Text[] gamePointsText;

	public Text coinsText;

	public Text coinTextInRedeemScreen;

	public Text winningCoinText;

	public Text withdrawableText;

	public Text totalReward;

	public Text totalCoinSpentText;

	public Text refferalCodeText;

	public Text headerText;

	public GameObject loadingScreen;

	public GameObject playerDetailsPanel;

	public InputField userNameInputField;

	public InputField emailIdInputField;

	public InputField mobileNoInputField;

	public InputField adhaarCardInputField;

	public InputField panCardInputField;

	public InputField feedBackField;

	public InputField redeemInputField;

	public InputField referalEmailAddressInputField;

	public Dropdown countrySelectionDropDown;

	public Image progressBarImage;

	/// <summary>
	/// Fetched from GlobalGameManager in Start and UpdateData. The Login reply fills it and then
	/// writes it back with SetPlayerPersonalDetails.
	/// </summary>
	private PlayerPersonalDetails playerPersonalDetails;

	/// <summary>
	/// Start sets it to -1 so the first forward step lands on 0. Both arrow handlers read it and
	/// then change it.
	/// </summary>
	public int currentScreenIndex;

	[Header("Screen Objects...")]
	public GameObject referalPointObj;

	public Transform referalPointContainer;

	public GameObject gameHistoryObj;

	public Transform gameHistoryContainer;

	public GameObject transactionDataObj;

	public Transform transactionDataContainer;

	public GameObject enterPaytmNumber;

	[Header("Temporary...")]
	public List<int> dummyDataIndices;

	public GameObject adhaarFrontImageObject;

	public GameObject adhaarBackImageObject;

	public GameObject PanImageObject;

	/// <summary>
	/// Tells OnImageLoadedFromGallary where a picked image goes: "front", "back", "face" or
	/// "profileImage". It must be set before the gallery returns.
	/// </summary>
	public string imageName = "";

	public bool isEditingAdhaar = true;

	/// <summary>
	/// Holds the amount between the Paytm choice in OnClickRedeemAmount and the number submitted in
	/// OnSubmitPaytmMobile.
	/// </summary>
	private float paytmRedeemAmount;

	/// <summary>
	/// Hides every sub-screen, shows the current one, and refreshes screens whose content comes
	/// from the server. currentScreenIndex must already be in range, because callers check it
	/// before calling.
	/// </summary>
	private void ActivateOnlyOneScreen()
	{
		for (int i = 0; i < subScreens.Length; i++)
		{
			subScreens[i].SetActive(value: false);
		}
		subScreens[currentScreenIndex].SetActive(value: true);
		if (currentScreenIndex == 9)
		{
			LoadReferalHistory();
		}
		else if (currentScreenIndex == 6)
		{
			LoadGameHistory();
		}
		else if (currentScreenIndex == 5)
		{
			GetTransactionData();
		}
	}

	public void ClearEmailField()
	{
		referalEmailAddressInputField.text = "";
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so childCount stays the same during the loop
	/// and every child is queued for removal.
	/// </summary>
	private void EmptyContainer(Transform parent)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// The amount is stored only when showing. Hiding calls it with the default 0 and leaves the
	/// stored amount as it was.
	/// </summary>
	public void EnterPaytmNumber(bool isShow, float amount = 0f)
	{
		if (isShow)
		{
			paytmRedeemAmount = amount;
		}
		enterPaytmNumber.SetActive(isShow);
	}

	/// <summary>
	/// The reply arrives through OnServerResponseFound, in the GetKycDetails branch.
	/// </summary>
	private void GetKYCStatus()
	{
		string jsonText = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
		MainMenuController.instance.ToggleScreen(ScreenType.LOADING);
		WebServices.instance.SendRequest(RequestType.GetKycDetails, jsonText, isPost: true, isShowProgressBar: true, OnServerResponseFound);
		MainMenuController.instance.ToggleScreen(ScreenType.LOADING, isEnable: false);
	}

	/// <summary>
	/// Matches exactly and is case-sensitive. Any other value, null included, falls to white.
	/// </summary>
	private Color GetKycStatusColor(string status)
	{
		return status switch
		{
			"Pending" => Color.yellow, 
			"Verified" => Color.green, 
			"Rejected" => Color.red, 
			_ => Color.white, 
		};
	}

	/// <summary>
	/// Clears the rows before the request so a repeat visit does not duplicate them. The
	/// GetTransaction branch rebuilds them from the reply.
	/// </summary>
	private void GetTransactionData()
	{
		string jsonText = JsonMapper.ToJson(new GetTransactionData
		{
			userId = GlobalGameManager.USER_ID.ToString()
		});
		EmptyContainer(transactionDataContainer);
		WebServices.instance.SendRequest(RequestType.GetTransaction, jsonText, isPost: true, isShowProgressBar: true, OnServerResponseFound);
	}

	public void IsEditingAdhaar(bool value)
	{
		isEditingAdhaar = value;
	}

	/// <summary>
	/// Puts back KYC textures picked earlier, since GlobalGameManager keeps them after this panel
	/// is gone.
	/// </summary>
	private void KycImageLoadAtStart()
	{
		if (GlobalGameManager.AdhaarFront != null)
		{
			adhaarFrontImageObject.GetComponent<RawImage>().texture = GlobalGameManager.AdhaarFront;
		}
		if (GlobalGameManager.AdhaarBack != null)
		{
			adhaarBackImageObject.GetComponent<RawImage>().texture = GlobalGameManager.AdhaarBack;
		}
		if (GlobalGameManager.Pan != null)
		{
			PanImageObject.GetComponent<RawImage>().texture = GlobalGameManager.Pan;
		}
	}

	/// <summary>
	/// The container is emptied before sending, so the GetGameHistory branch always adds rows to an
	/// empty list.
	/// </summary>
	private void LoadGameHistory()
	{
		string jsonText = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
		MainMenuController.instance.ToggleScreen(ScreenType.LOADING);
		EmptyContainer(gameHistoryContainer);
		WebServices.instance.SendRequest(RequestType.GetGameHistory, jsonText, isPost: true, isShowProgressBar: true, OnServerResponseFound);
	}

	private void LoadReferalHistory()
	{
		string jsonText = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
		MainMenuController.instance.ToggleScreen(ScreenType.LOADING);
		EmptyContainer(referalPointContainer);
		WebServices.instance.SendRequest(RequestType.GetReferalHistory, jsonText, isPost: true, isShowProgressBar: true, OnServerResponseFound);
	}

	/// <summary>
	/// Reads the five fields by child name from the bank sub-screen. The mobile number comes from
	/// GlobalGameManager's stored details, not from this form.
	/// </summary>
	public void OnBankDetailsSubmit()
	{
		UpdateKYCData json = new UpdateKYCData
		{
			userId = GlobalGameManager.USER_ID.ToString(),
			mobile = GlobalGameManager.instance.GetPlayerPersonalDetails().mobileNo
		};
		Transform bankScreen = subScreens[3].transform;
		json.accno = bankScreen.Find("Number").GetComponent<InputField>().text;
		json.accHolderName = bankScreen.Find("Name").GetComponent<InputField>().text;
		json.ifsc = bankScreen.Find("IFSC").GetComponent<InputField>().text;
		json.bankName = bankScreen.Find("BankName").GetComponent<InputField>().text;
		json.bankCity = bankScreen.Find("City").GetComponent<InputField>().text;
		// Checks run in field order, and the first failure shows its message and stops before
		// anything is sent.
		if (!Utility.IsValidAccountNo(json.accno))
		{
			MainMenuController.instance.ShowMessage("Please enter valid account number.", null);
			return;
		}
		if (!Utility.IsValidAccountHolderName(json.accHolderName))
		{
			MainMenuController.instance.ShowMessage("Please enter valid account holder name.", null);
			return;
		}
		if (!Utility.IsValidIFSC(json.ifsc))
		{
			MainMenuController.instance.ShowMessage("Please enter valid IFSC code.", null);
			return;
		}
		if (!Utility.IsValidBannkName(json.bankName))
		{
			MainMenuController.instance.ShowMessage("Please enter valid bank name.", null);
			return;
		}
		if (!Utility.IsValidbankCity(json.bankCity))
		{
			MainMenuController.instance.ShowMessage("Please enter valid bank city.", null);
			return;
		}
		string jsonText = JsonMapper.ToJson(json);
		MainMenuController.instance.ToggleScreen(ScreenType.LOADING);
		Debug.Log(GameConstants.GAME_URLS[(int)RequestType.SetKycDetails]);
		// The reply is handled in the SetKycDetails branch, which then fetches KYC status again.
		WebServices.instance.SendRequest(RequestType.SetKycDetails, jsonText, isPost: true, isShowProgressBar: true, OnServerResponseFound);
	}

	public void OnClickOnAddMoney()
	{
		MainMenuController.instance.ToggleScreen(ScreenType.PAYMENT);
	}

	/// <summary>
	/// Jumps straight to a screen and, unlike the arrow handler, does not skip dummyDataIndices.
	/// The header text is set from the index whether or not the index was valid.
	/// </summary>
	public void OnClickOnArrowButtons(int screenid)
	{
		// Changing screens while loading would start a second history request on top of the one
		// still running.
		if (loadingScreen.activeInHierarchy)
		{
			Debug.LogError("loading screen is active cannot change screen");
			return;
		}
		currentScreenIndex = screenid;
		if (currentScreenIndex < 0 || currentScreenIndex > subScreens.Length - 1)
		{
			Debug.LogError("Index out of range exception found currentScreenIndex is not valid = " + currentScreenIndex);
		}
		else
		{
			ActivateOnlyOneScreen();
		}
		switch (currentScreenIndex)
		{
		case 1:
			headerText.text = "Profile Details";
			break;
		default:
			headerText.text = "Account Details";
			break;
		}
	}

	/// <summary>
	/// Moves one screen to either side with wrap-around. For example, with 10 sub-screens, forward
	/// from 9 goes to 0 and back from 0 goes to 9.
	/// </summary>
	public void OnClickOnArrowButtons(bool isClickOnLeftArrow)
	{
		if (loadingScreen.activeInHierarchy)
		{
			Debug.LogError("loading screen is active cannot change screen");
			return;
		}
		if (!isClickOnLeftArrow)
		{
			currentScreenIndex++;
			if (currentScreenIndex > subScreens.Length - 1)
			{
				currentScreenIndex = 0;
			}
		}
		else
		{
			currentScreenIndex--;
			if (currentScreenIndex < 0)
			{
				currentScreenIndex = subScreens.Length - 1;
			}
		}
		if (currentScreenIndex < 0 || currentScreenIndex > subScreens.Length - 1)
		{
			Debug.LogError("Index out of range exception found currentScreenIndex is not valid = " + currentScreenIndex);
		}
		else
		{
			ActivateOnlyOneScreen();
		}
		// ActivateOnlyOneScreen has already run for this index, including any data load, before
		// the recursive call moves one more step the same way.
		if (dummyDataIndices.Contains(currentScreenIndex))
		{
			Debug.Log("Dummy Data found    " + currentScreenIndex);
			OnClickOnArrowButtons(isClickOnLeftArrow);
			return;
		}
		switch (currentScreenIndex)
		{
		case 1:
			headerText.text = "Profile Details";
			break;
		default:
			headerText.text = "Account Details";
			break;
		}
	}

	public void OnClickOnChangePassword()
	{
		SoundManager.instance.PlayClickSound();
		MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, true, ((int)RegistrationScreens.CHANGE_PASSWORD).ToString());
	}

	public void OnClickOnLogOut()
	{
		SoundManager.instance.PlayClickSound();
		MainMenuController.instance.ShowMessage("Are you sure you want to logout?", OnLogoutConfirmed, null, "Yes", "No");
	}

	public void OnClickOnProfile()
	{
		imageName = "profileImage";
	}

	/// <summary>
	/// Checks the internet first, then that the field is not empty, then Utility.IsValidEmailId,
	/// then a case-insensitive regex over the whole string. Each failure shows its own message. A
	/// negative USER_ID skips all field checks.
	/// </summary>
	public void OnClickOnShareReferralCode()
	{
		if (!WebServices.instance.IsInternetAvailable())
		{
			MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine", null);
		}
		else if (GlobalGameManager.USER_ID >= 0)
		{
			if (referalEmailAddressInputField.text.Length <= 0)
			{
				MainMenuController.instance.ShowMessage("Please fill Email field", null);
				Debug.LogError("empty email");
				return;
			}
			if (!Utility.IsValidEmailId(referalEmailAddressInputField.text))
			{
				MainMenuController.instance.ShowMessage("Please enter valid email id", null);
				Debug.LogError("invalid Email");
				return;
			}
			bool isValid = Regex.IsMatch(referalEmailAddressInputField.text, "\\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\\Z", RegexOptions.IgnoreCase);
			if (!isValid)
			{
				Debug.LogError("regex validated = " + isValid.ToString());
				MainMenuController.instance.ShowMessage("email address is not valid.", null);
			}
		}
	}

	/// <summary>
	/// Needs a connection, a non-negative USER_ID, non-empty name, email and mobile, a valid email,
	/// and a mobile of exactly 10 characters. It then posts a form instead of using WebServices,
	/// and WaitForFormData handles the reply.
	/// </summary>
	public void OnClickOnUpdateProfile()
	{
		if (!WebServices.instance.IsInternetAvailable())
		{
			MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine", null);
			return;
		}
		Debug.LogError("Yet to manage update profile");
		if (GlobalGameManager.USER_ID < 0)
		{
			return;
		}
		if (userNameInputField.text.Length <= 0 || emailIdInputField.text.Length <= 0 || mobileNoInputField.text.Length <= 0)
		{
			MainMenuController.instance.ShowMessage("Please fill all the field", null);
			return;
		}
		if (!Utility.IsValidEmailId(emailIdInputField.text))
		{
			MainMenuController.instance.ShowMessage("Please enter valid email id", null);
			return;
		}
		if (mobileNoInputField.text.Length != 10)
		{
			MainMenuController.instance.ShowMessage("Mobile number not valid.", null);
			return;
		}
		WWWForm form = new WWWForm();
		form.AddField("userId", GlobalGameManager.USER_ID.ToString());
		form.AddField("name", userNameInputField.text);
		form.AddField("email", emailIdInputField.text);
		form.AddField("mobile", mobileNoInputField.text);
		// The country is taken from the dropdown's caption text, which the Login branch may have
		// set directly, so it need not match a dropdown option.
		form.AddField("country_name", countrySelectionDropDown.captionText.text);
		Debug.LogError("form data " + userNameInputField.text);
		WWW www = new WWW(WebsiteURL.Resolve(GameConstants.GAME_URLS[(int)RequestType.UpdateUserProfile]), form);
		MainMenuController.instance.ToggleScreen(ScreenType.LOADING);
		StartCoroutine(WaitForFormData(www, RequestType.UpdateUserProfile));
	}

	public void OnClickOnVisitSite()
	{
		Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
	}

	/// <summary>
	/// Withdrawal needs both isKycVerified and isBankVerified to be exactly "Verified", as filled
	/// by the last GetKycDetails reply.
	/// </summary>
	public void OnClickRedeemAmount()
	{
		if (!WebServices.instance.IsInternetAvailable())
		{
			MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine", null);
		}
		else if (kycStatus.isKycVerified != "Verified" || kycStatus.isBankVerified != "Verified")
		{
			MainMenuController.instance.ShowMessage("Please verify your KYC and Bank Details first.", null);
		}
		else
		{
			if (GlobalGameManager.USER_ID < 0)
			{
				return;
			}
			if (redeemInputField.text.Length <= 0)
			{
				MainMenuController.instance.ShowMessage("Please enter redeem amount ", null);
				return;
			}
			// If parsing fails, redeemAmount stays 0, so input that is not a number gets the
			// minimum-amount message below.
			float.TryParse(redeemInputField.text, out float redeemAmount);
			Debug.LogError("redeemAmountInt = " + redeemAmount);
			if (redeemAmount < 100f)
			{
				MainMenuController.instance.ShowMessage("Please enter redeem amount more than 100Rs", null);
			}
			else if (redeemAmount > float.Parse(winningCoinText.text))
			{
				MainMenuController.instance.ShowMessage("You do not have enough redeemable balance.", null);
			}
			else
			{
				// Two-choice dialog. The first callback, passed with the "Paytm" label, opens the
				// number panel and stores the amount. The second, passed with "Bank Transfer",
				// sends the withdrawal at once using the stored mobile number.
				MainMenuController.instance.ShowMessage("Please choose your withdraw method.", delegate
				{
					EnterPaytmNumber(isShow: true, redeemAmount);
				}, delegate
				{
					string jsonText = JsonMapper.ToJson(new WithdrawData
					{
						userId = GlobalGameManager.USER_ID.ToString(),
						userMobileNo = playerPersonalDetails.mobileNo,
						orderId = Utility.GetOrderId(),
						paymentType = "bank",
						withdrawAmount = redeemAmount.ToString()
					});
					redeemInputField.text = "";
					MainMenuController.instance.ToggleScreen(ScreenType.LOADING);
					WebServices.instance.SendRequest(RequestType.WithdrawAmount, jsonText, isPost: true, isShowProgressBar: true, OnServerResponseFound, OnProgressBarUpdated);
				}, "Paytm", "Bank Transfer");
			}
		}
	}

	/// <summary>
	/// Only an empty field produces feedback here, and the message asks the user to fill it in.
	/// </summary>
	public void OnClickSubmitFeddBack()
	{
		if (!WebServices.instance.IsInternetAvailable())
		{
			MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine", null);
		}
		else
		{
			if (GlobalGameManager.USER_ID < 0 || feedBackField.text.Length > 0)
			{
				return;
			}
			MainMenuController.instance.ShowMessage("Please fill  the field", null);
		}
	}

	/// <summary>
	/// Only validates. "adhaar" needs a 12-character number plus front and back images that are
	/// both loaded and showing. "pan" needs 10 characters matching five letters, four digits and
	/// one letter, plus a loaded, showing image.
	/// </summary>
	public void OnClickUpdateKYC(string kyc)
	{
		if (!WebServices.instance.IsInternetAvailable())
		{
			MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine", null);
			return;
		}
		if (GlobalGameManager.USER_ID < 0)
		{
			return;
		}
		if (kyc == "adhaar")
		{
			if (adhaarCardInputField.text.Length <= 0)
			{
				MainMenuController.instance.ShowMessage("Please fill Adhaar Number", null);
			}
			else if (adhaarCardInputField.text.Length != 12)
			{
				MainMenuController.instance.ShowMessage("Adhaar number is not valid.", null);
			}
			else if (GlobalGameManager.AdhaarFront == null || !adhaarFrontImageObject.activeSelf)
			{
				MainMenuController.instance.ShowMessage("Please select Adhaar card front image", null);
			}
			else if (!adhaarBackImageObject.activeSelf || GlobalGameManager.AdhaarBack == null)
			{
				MainMenuController.instance.ShowMessage("Please select Adhaar card back image", null);
			}
			return;
		}
		if (kyc == "pan")
		{
			if (panCardInputField.text.Length <= 0)
			{
				MainMenuController.instance.ShowMessage("Please fill the Pan Number", null);
				return;
			}
			if (panCardInputField.text.Length != 10)
			{
				MainMenuController.instance.ShowMessage("pan number is not valid.", null);
				return;
			}
			// For example, "ABCDE1234F" passes, and "ABCD12345F" fails because its fifth character
			// is a digit.
			if (!new Regex("^[a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}$").Match(panCardInputField.text).Success)
			{
				MainMenuController.instance.ShowMessage("pan  number is not valid.", null);
				return;
			}
			Debug.LogError("success");
			if (GlobalGameManager.Pan == null || !PanImageObject.activeSelf)
			{
				MainMenuController.instance.ShowMessage("Please select Pan card image", null);
			}
		}
	}

	private void OnDisable()
	{
		instance = null;
	}

	private void OnEnable()
	{
		instance = this;
	}

	/// <summary>
	/// The Sprite overload, which only updates the small profile photo and the global texture.
	/// </summary>
	private void OnImageLoadedFromGallary(Sprite image)
	{
		Texture2D texture = image.texture;
		profileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture = texture;
		GlobalGameManager.playerProfileImage = texture;
	}

	/// <summary>
	/// LoadImage resizes the 2x2 placeholder to the file's real size. Each case stores the texture
	/// both on screen and in GlobalGameManager, so KycImageLoadAtStart and OnClickUpdateKYC can
	/// find it later.
	/// </summary>
	public void OnImageLoadedFromGallary(string imagePath)
	{
		Debug.LogError("0");
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(System.IO.File.ReadAllBytes(imagePath));
		Sprite image = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
		Debug.LogError("1");
		switch (imageName)
		{
		default:
			Debug.LogError("Un hnadled image name   --->  " + imageName);
			break;
		case "front":
			Debug.LogError("2");
			adhaarFrontImageObject.GetComponent<RawImage>().texture = image.texture;
			GlobalGameManager.AdhaarFront = image.texture;
			adhaarFrontImageObject.SetActive(value: true);
			Debug.LogError("3");
			break;
		case "back":
			Debug.LogError("2");
			adhaarBackImageObject.GetComponent<RawImage>().texture = image.texture;
			GlobalGameManager.AdhaarBack = image.texture;
			adhaarBackImageObject.SetActive(value: true);
			Debug.LogError("3");
			break;
		// "face" fills the PAN image slot, the one OnClickUpdateKYC checks for "pan".
		case "face":
			Debug.LogError("4");
			PanImageObject.GetComponent<RawImage>().texture = image.texture;
			GlobalGameManager.Pan = image.texture;
			PanImageObject.SetActive(value: true);
			Debug.LogError("5");
			break;
		case "profileImage":
			Debug.LogError("6");
			profileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture = image.texture;
			playerDetailsPanel.transform.Find("PlayerProfile/Mask/Photo").GetComponent<RawImage>().texture = image.texture;
			GlobalGameManager.playerProfileImage = image.texture;
			Debug.LogError("7");
			break;
		}
	}

	public void OnLogoutConfirmed()
	{
		GlobalGameManager.instance.LogOut();
		MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU);
		MainMenuController.instance.UpdateAllText();
	}

	/// <summary>
	/// Copies the global profile texture into both photo slots and hides the loading spinner. Start
	/// calls it when a texture already exists.
	/// </summary>
	public void OnProfileDownloaded()
	{
		Debug.Log("Applying Profile photo");
		profileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
		playerDetailsPanel.transform.Find("PlayerProfile/Mask/Photo").GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
		profileImage.transform.Find("Loading").gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Below 0.8 progress, the bar creeps up by 0.1 only while its fill is at most 0.8. For
	/// example, fill 0.8 tweens to 0.9, and later calls below 0.8 leave it there. At 0.8 or more,
	/// it tweens to progress + 0.1, so 0.9 goes to 1.0.
	/// </summary>
	public void OnProgressBarUpdated(float progress, RequestType requestType)
	{
		if (progressBarImage == null)
		{
			return;
		}
		if (progress >= 0.8f)
		{
			progressBarImage.DOFillAmount(progress + 0.1f, 0.1f);
			return;
		}
		float fillAmount = progressBarImage.fillAmount;
		if (fillAmount <= 0.8f)
		{
			progressBarImage.DOFillAmount(fillAmount + 0.1f, 0.1f);
		}
	}

	/// <summary>
	/// Shared callback for all WebServices requests sent from here. An error message, or an empty
	/// reply, closes loading and shows a message, then returns to the main menu before any
	/// type-specific handling.
	/// </summary>
	public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
	{
		if (isShowErrorMessage && errorMessage.Length > 0)
		{
			MainMenuController.instance.ToggleScreen(ScreenType.LOADING, isEnable: false);
			MainMenuController.instance.ShowMessage(errorMessage, null);
			MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU);
		}
		else
		{
			if (serverResponse.Length <= 0)
			{
				MainMenuController.instance.ToggleScreen(ScreenType.LOADING, isEnable: false);
				MainMenuController.instance.ShowMessage("Server is not responding please try again later.", null);
				MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU);
				return;
			}
			switch (requestType)
			{
			case RequestType.SetKycDetails:
			{
				// Removes the loading screen without clearing the screen stack, so the profile
				// screen stays underneath the message.
				MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, isClearStack: false);
				string message = JsonMapper.ToObject(serverResponse)["message"].ToString();
				// The server text is swapped for friendlier wording only when it contains this
				// exact lowercase phrase.
				if (message.Contains("kyc added succesfully"))
				{
					message = "Bank details submitted successfully";
				}
				MainMenuController.instance.ShowMessage(message, delegate
				{
					GetKYCStatus();
				});
				break;
			}
			case RequestType.GetKycDetails:
			{
				JsonData jsonData = JsonMapper.ToObject(serverResponse);
				MainMenuController.instance.ToggleScreen(ScreenType.LOADING, isEnable: false);
				// Success is judged by the text of "success" containing "1". A reply without
				// success leaves kycStatus and the KYC UI as they were.
				if (jsonData["success"].ToString().Contains("1"))
				{
					kycStatus = new KYCStatus
					{
						adharNumber = jsonData["data"]["adharCard_no"]?.ToString(),
						adharStatus = jsonData["data"]["is_aadharVerified"]?.ToString(),
						panNumber = jsonData["data"]["panCard_no"]?.ToString(),
						panStatus = jsonData["data"]["is_panVerified"]?.ToString()
					};
					// Bank keys are optional. A missing key becomes an empty string, which
					// GetKycStatusColor shows as white and which fails the "Verified" check for
					// redeeming.
					JsonData bankAcNumber = jsonData["data"].ContainsKey("accno") ? jsonData["data"]["accno"] : null;
					JsonData bankAcName = jsonData["data"].ContainsKey("acc_holderName") ? jsonData["data"]["acc_holderName"] : null;
					JsonData bankIfsc = jsonData["data"].ContainsKey("ifsc") ? jsonData["data"]["ifsc"] : null;
					JsonData bankName = jsonData["data"].ContainsKey("bank_name") ? jsonData["data"]["bank_name"] : null;
					JsonData bankCity = jsonData["data"].ContainsKey("bank_city") ? jsonData["data"]["bank_city"] : null;
					JsonData isBankVerified = jsonData["data"].ContainsKey("is_bankVerified") ? jsonData["data"]["is_bankVerified"] : null;
					JsonData kycStatusData = jsonData["data"].ContainsKey("kyc_status") ? jsonData["data"]["kyc_status"] : null;
					kycStatus.bankAcNumber = bankAcNumber?.ToString() ?? "";
					kycStatus.bankAcName = bankAcName?.ToString() ?? "";
					kycStatus.bankIfsc = bankIfsc?.ToString() ?? "";
					kycStatus.bankName = bankName?.ToString() ?? "";
					kycStatus.bankCity = bankCity?.ToString() ?? "";
					kycStatus.isBankVerified = isBankVerified?.ToString() ?? "";
					kycStatus.isKycVerified = kycStatusData?.ToString() ?? "";
					UpdateKYCUI();
				}
				break;
			}
			case RequestType.GetReferalHistory:
			{
				JsonData referralHistory = JsonMapper.ToObject(serverResponse);
				MainMenuController.instance.ToggleScreen(ScreenType.LOADING, isEnable: false);
				if (!referralHistory["success"].ToString().Contains("1"))
				{
					MainMenuController.instance.ShowMessage(referralHistory["message"].ToString(), null);
					break;
				}
				for (int i = 0; i < referralHistory["result"].Count; i++)
				{
					GameObject referralRow = UnityEngine.Object.Instantiate(referalPointObj, referalPointContainer);
					referralRow.transform.Find("sr").GetComponent<Text>().text = (i + 1).ToString();
					referralRow.transform.Find("username").GetComponent<Text>().text = referralHistory["result"][i]["referralUser"].ToString();
					referralRow.transform.Find("rewardPoint").GetComponent<Text>().text = referralHistory["result"][i]["singupAmt"].ToString();
					// Dates show as day:month:year with no zero padding, so day 5 of month 3 reads
					// "5:3:" followed by the year. DateTime.Parse uses the device culture.
					DateTime dateTime = DateTime.Parse(referralHistory["result"][i]["date"].ToString());
					Debug.Log(dateTime);
					referralRow.transform.Find("date").GetComponent<Text>().text = dateTime.Day + ":" + dateTime.Month + ":" + dateTime.Year;
				}
				break;
			}
			case RequestType.GetGameHistory:
			{
				JsonData gameHistory = JsonMapper.ToObject(serverResponse);
				MainMenuController.instance.ToggleScreen(ScreenType.LOADING, isEnable: false);
				if (!gameHistory["success"].ToString().Contains("1"))
				{
					MainMenuController.instance.ShowMessage(gameHistory["message"].ToString(), null);
					break;
				}
				for (int i = 0; i < gameHistory["result"].Count; i++)
				{
					GameObject historyRow = UnityEngine.Object.Instantiate(gameHistoryObj, gameHistoryContainer);
					historyRow.transform.Find("sr").GetComponent<Text>().text = (i + 1).ToString();
					historyRow.transform.Find("tableid").GetComponent<Text>().text = gameHistory["result"][i]["tableId"].ToString();
					historyRow.transform.Find("gametype").GetComponent<Text>().text = gameHistory["result"][i]["gameType"].ToString();
					historyRow.transform.Find("betvalue").GetComponent<Text>().text = gameHistory["result"][i]["betValue"].ToString();
					// Shows the result with a signed amount. "Win" with amount 50 gives
					// "Win\n(+50)", and any other isWin value gets a minus sign.
					historyRow.transform.Find("winloss").GetComponent<Text>().text = gameHistory["result"][i]["isWin"].ToString() + "\n(" + ((gameHistory["result"][i]["isWin"].ToString() == "Win") ? "+" : "-") + gameHistory["result"][i]["winOrLossAmount"].ToString() + ")";
					DateTime dateTime = DateTime.Parse(gameHistory["result"][i]["dateAndTime"].ToString());
					Debug.Log(dateTime);
					historyRow.transform.Find("date").GetComponent<Text>().text = dateTime.Day + ":" + dateTime.Month + ":" + dateTime.Year;
				}
				break;
			}
			default:
				Debug.LogError("Unexpected Request type found = " + requestType + "  expecting login ... ");
				break;
			case RequestType.WithdrawAmount:
			{
				MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, isClearStack: false);
				JsonData response = JsonMapper.ToObject(serverResponse);
				string message = response["msg"].ToString();
				// status must be the JSON boolean true. A false status shows the server's own
				// message.
				if (!response["status"].Equals(true))
				{
					MainMenuController.instance.ShowMessage(message, null);
				}
				else if (message.Contains("Withdraw amount successfully"))
				{
					MainMenuController.instance.ShowMessage("Withdraw request submitted successfully.", delegate
					{
						// Runs a full Login refresh after the user closes the message, so the
						// wallet texts show the new balance.
						UpdateData();
					});
				}
				break;
			}
			case RequestType.GetTransaction:
			{
				JsonData transactions = JsonMapper.ToObject(serverResponse);
				MainMenuController.instance.ToggleScreen(ScreenType.LOADING, isEnable: false);
				if (!transactions["success"].ToString().Contains("1"))
				{
					MainMenuController.instance.ShowMessage(transactions["message"].ToString(), null);
					break;
				}
				// Transactions are read from "response", not "result" as in the other history
				// branches.
				for (int i = 0; i < transactions["response"].Count; i++)
				{
					GameObject transactionRow = UnityEngine.Object.Instantiate(transactionDataObj, transactionDataContainer);
					transactionRow.transform.Find("srno").GetComponent<Text>().text = (i + 1).ToString();
					transactionRow.transform.Find("type").GetComponent<Text>().text = transactions["response"][i]["type"].ToString() + "\n(" + transactions["response"][i]["paymentType"].ToString() + ")";
					transactionRow.transform.Find("amount").GetComponent<Text>().text = transactions["response"][i]["amount"].ToString();
					transactionRow.transform.Find("orderId").GetComponent<Text>().text = transactions["response"][i]["orderId"].ToString();
					transactionRow.transform.Find("status").GetComponent<Text>().text = transactions["response"][i]["status"].ToString();
					DateTime dateTime = DateTime.Parse(transactions["response"][i]["created"].ToString());
					Debug.Log(dateTime);
					transactionRow.transform.Find("time").GetComponent<Text>().text = dateTime.Day + ":" + dateTime.Month + ":" + dateTime.Year;
					transactionRow.transform.Find("time").GetComponent<Text>().text = dateTime.ToString();
				}
				break;
			}
			// After the referral update, the reply body is parsed but not used. A Login request is
			// then sent with the same credentials UpdateData builds, and it refreshes the profile
			// through the Login branch.
			case RequestType.UpdateReferredAmount:
			{
				JsonMapper.ToObject(serverResponse);
				LoginData loginData = new LoginData();
				LoginType loginType = GlobalGameManager.instance.GetLoginType();
				loginData.email = ((loginType != LoginType.PHONE) ? playerPersonalDetails.socialId : playerPersonalDetails.mobileNo);
				loginData.password = ((loginType == LoginType.PHONE) ? playerPersonalDetails.password : playerPersonalDetails.socialId);
				loginData.LoginType = ((loginType == LoginType.PHONE) ? "phone" : "Facebook");
				loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
				string jsonText = JsonMapper.ToJson(loginData);
				WebServices.instance.SendRequest(RequestType.Login, jsonText, isPost: true, isShowProgressBar: true, OnServerResponseFound, OnProgressBarUpdated);
				break;
			}
			case RequestType.Login:
				if (serverResponse.Length > 0)
				{
					JsonData response = JsonMapper.ToObject(serverResponse);
					// Only the boolean true counts as success. A failure is reported only when the
					// reply names a block by admin.
					if (response["status"].Equals(true))
					{
						playerPersonalDetails.userName = response["result"]["userName"].ToString();
						playerPersonalDetails.emailId = response["result"]["emailId"].ToString();
						playerPersonalDetails.mobileNo = response["result"]["mobile"].ToString();
						playerPersonalDetails.countryName = response["result"]["countryName"].ToString();
						playerPersonalDetails.socialId = response["result"]["socialId"] != null ? response["result"]["socialId"].ToString() : "";
						if (response["result"]["userProfile"] != null && response["result"]["userProfile"].ToString().Length > 69)
						{
							playerPersonalDetails.userProfileImageUrl = response["result"]["userProfile"].ToString();
						}
						else if (response["result"]["socialId"] != null && response["result"]["socialId"].ToString().Length > 0)
						{
							playerPersonalDetails.userProfileImageUrl = GlobalGameManager.instance.GetFacebookImageURL(response["result"]["socialId"].ToString());
						}
						if (response["result"]["referalCode"] != null && response["result"]["referalCode"].ToString().Length > 0)
						{
							playerPersonalDetails.referralCode = response["result"]["referalCode"].ToString();
						}
						// gamePoints slots 0, 1, 3 and 5, and mainWallet, all come from the same
						// mainWallet value, with "000" or "0" when it is missing or empty.
						if (response["result"]["mainWallet"] == null || response["result"]["mainWallet"].ToString().Length <= 0)
						{
							playerPersonalDetails.gamePoints[1] = "000";
						}
						else
						{
							playerPersonalDetails.gamePoints[1] = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
						}
						if (response["result"]["mainWallet"] == null || response["result"]["mainWallet"].ToString().Length <= 0)
						{
							playerPersonalDetails.gamePoints[0] = "000";
						}
						else
						{
							playerPersonalDetails.gamePoints[0] = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
						}
						// The withdrawable texts change only when the raw reply mentions winWallet
						// at all. Otherwise they keep their earlier values.
						if (serverResponse.Contains("winWallet"))
						{
							if (response["result"]["winWallet"] == null || response["result"]["winWallet"].ToString().Length <= 0)
							{
								withdrawableText.text = winningCoinText.text = "0";
							}
							else
							{
								withdrawableText.text = winningCoinText.text = response["result"]["winWallet"].ToString();
							}
						}
						if (response["result"]["mainWallet"] == null || response["result"]["mainWallet"].ToString().Length <= 0)
						{
							playerPersonalDetails.gamePoints[3] = "0";
						}
						else
						{
							playerPersonalDetails.gamePoints[3] = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
						}
						if (response["result"]["mainWallet"] == null || response["result"]["mainWallet"].ToString().Length <= 0)
						{
							playerPersonalDetails.gamePoints[5] = "0";
						}
						else
						{
							playerPersonalDetails.gamePoints[5] = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
						}
						if (response["result"]["mainWallet"] == null || response["result"]["mainWallet"].ToString().Length <= 0)
						{
							playerPersonalDetails.mainWallet = "0";
						}
						else
						{
							playerPersonalDetails.mainWallet = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
						}
						if (response["result"]["winWallet"] == null || response["result"]["winWallet"].ToString().Length <= 0)
						{
							playerPersonalDetails.winWallet = "0";
						}
						else
						{
							playerPersonalDetails.winWallet = Utility.DeleteDecimals(response["result"]["winWallet"].ToString());
						}
						// gamePoints must have at least as many entries as gamePointsText. Slot 0
						// also feeds both coin texts.
						for (int i = 0; i < gamePointsText.Length; i++)
						{
							if (i == 0)
							{
								coinTextInRedeemScreen.text = coinsText.text = Utility.ConvertAmountText(playerPersonalDetails.gamePoints[i] ?? "");
							}
							gamePointsText[i].text = Utility.ConvertAmountText(playerPersonalDetails.gamePoints[i] ?? "");
						}
						totalReward.text = response["result"]["mainWallet"].ToString();
						refferalCodeText.text = playerPersonalDetails.referralCode;
						userNameInputField.text = (userNameText.text = playerPersonalDetails.userName);
						Account_id_txt.text = GlobalGameManager.USER_ID.ToString();
						Mobile_no_Text.text = playerPersonalDetails.mobileNo;
						emailIdInputField.text = playerPersonalDetails.emailId;
						mobileNoInputField.text = playerPersonalDetails.mobileNo;
						countrySelectionDropDown.captionText.text = playerPersonalDetails.countryName;
						totalCoinSpentText.text = playerPersonalDetails.gamePoints[5];
						GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);
						MainMenuController.instance.UpdateAllText();
						// Continues the refresh chain with a KYC fetch, whose reply updates
						// kycStatus and the KYC and bank screens.
						GetKYCStatus();
					}
					else if (serverResponse.Contains("User is blocked by admin"))
					{
						MainMenuController.instance.ShowMessage("Your record is obstructed by administrator please reach us to unblock your account.", delegate
						{
							Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
						}, delegate
						{
						}, "Contact Us", "Cancel");
					}
				}
				break;
			}
			Debug.Log("Enter in PlayerProfileManager request = " + requestType);
		}
	}

	/// <summary>
	/// Rejects fewer than 10 characters. It sends the amount EnterPaytmNumber stored, so the Paytm
	/// choice in OnClickRedeemAmount must come first.
	/// </summary>
	public void OnSubmitPaytmMobile(InputField field)
	{
		if (field.text.Length < 10)
		{
			MainMenuController.instance.ShowMessage("Please enter valid mobile number", null);
			return;
		}
		string jsonText = JsonMapper.ToJson(new WithdrawData
		{
			userId = GlobalGameManager.USER_ID.ToString(),
			userMobileNo = field.text,
			orderId = Utility.GetOrderId(),
			paymentType = "paytm",
			withdrawAmount = paytmRedeemAmount.ToString()
		});
		redeemInputField.text = "";
		MainMenuController.instance.ToggleScreen(ScreenType.LOADING);
		WebServices.instance.SendRequest(RequestType.WithdrawAmount, jsonText, isPost: true, isShowProgressBar: true, OnServerResponseFound, OnProgressBarUpdated);
		EnterPaytmNumber(isShow: false);
	}

	/// <summary>
	/// The chosen profile screen index is set one below the target, because the forward arrow call
	/// below adds one. For example, "transaction" sets 4 and lands on 5, which loads transactions.
	/// With no choice, -1 becomes 0.
	/// </summary>
	private void Start()
	{
		playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
		currentScreenIndex = -1;
		if (MainMenuController.instance.profile_screen_type == profile_screens_enums.support)
		{
			MainMenuController.instance.isSupportProfile = false;
			currentScreenIndex = 9;
		}
		else if (MainMenuController.instance.profile_screen_type == profile_screens_enums.withdraw)
		{
			MainMenuController.instance.isSupportProfile = false;
			currentScreenIndex = 3;
		}
		else if (MainMenuController.instance.profile_screen_type == profile_screens_enums.transaction)
		{
			MainMenuController.instance.isSupportProfile = false;
			currentScreenIndex = 4;
		}
		else if (MainMenuController.instance.profile_screen_type == profile_screens_enums.kyc)
		{
			MainMenuController.instance.isSupportProfile = false;
			currentScreenIndex = 1;
		}
		OnClickOnArrowButtons(isClickOnLeftArrow: false);
		// The Login refresh starts here, whatever screen was opened.
		UpdateData();
		if (GlobalGameManager.playerProfileImage != null)
		{
			OnProfileDownloaded();
		}
	}

	/// <summary>
	/// Phone logins send mobile and password, and any other login type sends socialId in both
	/// fields with type "Facebook". The progress fill is reset first so OnProgressBarUpdated starts
	/// from empty.
	/// </summary>
	private void UpdateData()
	{
		MainMenuController.instance.ToggleScreen(ScreenType.LOADING);
		playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
		LoginData loginData = new LoginData();
		LoginType loginType = GlobalGameManager.instance.GetLoginType();
		loginData.email = ((loginType != LoginType.PHONE) ? playerPersonalDetails.socialId : playerPersonalDetails.mobileNo);
		loginData.password = ((loginType == LoginType.PHONE) ? playerPersonalDetails.password : playerPersonalDetails.socialId);
		loginData.LoginType = ((loginType == LoginType.PHONE) ? "phone" : "Facebook");
		loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
		if (progressBarImage != null)
		{
			progressBarImage.fillAmount = 0f;
		}
		string jsonText = JsonMapper.ToJson(loginData);
		WebServices.instance.SendRequest(RequestType.Login, jsonText, isPost: true, isShowProgressBar: true, OnServerResponseFound, OnProgressBarUpdated);
	}

	/// <summary>
	/// Fills the KYC summary on sub-screen 2 and pre-fills the bank form on sub-screen 3 from
	/// kycStatus. The submit button reads "Update" once the bank is verified, otherwise "Submit".
	/// </summary>
	private void UpdateKYCUI()
	{
		Transform kycScreen = subScreens[2].transform;
		kycScreen.Find("Adhar/Text").GetComponent<Text>().text = kycStatus.adharNumber;
		kycScreen.Find("Pan/Text").GetComponent<Text>().text = kycStatus.panNumber;
		kycScreen.Find("Adhar/Status").GetComponent<Text>().text = kycStatus.adharStatus;
		kycScreen.Find("Pan/Status").GetComponent<Text>().text = kycStatus.panStatus;
		kycScreen.Find("Adhar/Status").GetComponent<Text>().color = GetKycStatusColor(kycStatus.adharStatus);
		kycScreen.Find("Pan/Status").GetComponent<Text>().color = GetKycStatusColor(kycStatus.panStatus);
		kycScreen.Find("BankDetails/Text").GetComponent<Text>().text = kycStatus.bankAcNumber;
		kycScreen.Find("BankDetails/Status").GetComponent<Text>().text = kycStatus.isBankVerified;
		kycScreen.Find("BankDetails/Status").GetComponent<Text>().color = GetKycStatusColor(kycStatus.isBankVerified);
		Transform bankScreen = subScreens[3].transform;
		bankScreen.Find("Number").GetComponent<InputField>().text = kycStatus.bankAcNumber;
		bankScreen.Find("Name").GetComponent<InputField>().text = kycStatus.bankAcName;
		bankScreen.Find("IFSC").GetComponent<InputField>().text = kycStatus.bankIfsc;
		bankScreen.Find("BankName").GetComponent<InputField>().text = kycStatus.bankName;
		bankScreen.Find("City").GetComponent<InputField>().text = kycStatus.bankCity;
		bankScreen.Find("Submit/Text").GetComponent<Text>().text = ((kycStatus.isBankVerified == "Verified") ? "Update" : "Submit");
	}

	/// <summary>
	/// The reply goes to the UpdateReferredAmount branch, which then sends a Login request.
	/// </summary>
	private void UpdateUserReferrAmount()
	{
		Debug.Log("Updating Referal Amount");
		string jsonText = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
		WebServices.instance.SendRequest(RequestType.UpdateReferredAmount, jsonText, isPost: true, isShowProgressBar: true, OnServerResponseFound);
	}

	/// <summary>
	/// Polls every 0.1 seconds for up to 120 checks, about 12 seconds, and pushes progress to the
	/// bar. A request that is not done or has an empty body counts as no response.
	/// </summary>
	private IEnumerator WaitForFormData(WWW www, RequestType request)
	{
		int i = 0;
		int maxWaitingTime = 120;
		if (progressBarImage != null)
		{
			progressBarImage.fillAmount = 0f;
		}
		while (www.progress < 1f && i < maxWaitingTime)
		{
			OnProgressBarUpdated(www.progress, request);
			i++;
			yield return new WaitForSeconds(0.1f);
		}
		OnProgressBarUpdated(www.progress, request);
		if (!www.isDone || string.IsNullOrEmpty(www.text))
		{
			www.Dispose();
			MainMenuController.instance.ToggleScreen(ScreenType.LOADING, isEnable: false);
			MainMenuController.instance.ShowMessage("Server is not responding please try again later.", null);
			yield break;
		}
		Debug.Log("update profile response found = " + www.text);
		JsonData jsonData = JsonMapper.ToObject(www.text);
		www.Dispose();
		MainMenuController.instance.ToggleScreen(ScreenType.LOADING, isEnable: false);
		MainMenuController.instance.ShowMessage(jsonData["message"].ToString(), null);
		// Local and global details change only when the server message contains this phrase. They
		// take the values still in the input fields, not values from the reply.
		if (!jsonData["message"].ToString().Contains("Profile updated successfully"))
		{
			Debug.LogError("Cannot update profile");
			yield break;
		}
		playerPersonalDetails.userName = userNameInputField.text;
		playerPersonalDetails.emailId = emailIdInputField.text;
		playerPersonalDetails.mobileNo = mobileNoInputField.text;
		playerPersonalDetails.countryName = countrySelectionDropDown.captionText.text;
		GlobalGameManager.playerProfileImage = (Texture2D)profileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture;
		GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);
		MainMenuController.instance.UpdateUserProfile();
		MainMenuController.instance.UpdateAllText();
	}
}
