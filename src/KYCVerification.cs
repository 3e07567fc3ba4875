/*
 * Walks the user through submitting an Aadhaar or PAN card for KYC: enter the ID number, then the
 * name, choose camera or file upload, supply the card images, review them on a preview screen, and
 * send everything to the server. Start loads the player's details and calls Init, which resets
 * state and opens the number popup for the card type chosen by the profile manager. Each step
 * swaps the visible panel through ShowScreen, which also runs that panel's setup. Images are
 * PNG-encoded into Base64 on the shared UpdateKYCData as each one is confirmed. The number and
 * name are added at submit, and the whole object is then posted as JSON.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;
using LitJson;

/// <summary>
/// Serializable record of KYC fields; the verification flags isBankVerified and isKycVerified are
/// held as strings rather than bools.
/// </summary>
[Serializable]
public class KYCStatus
{
    public string adharNumber;
    public string adharStatus;
    public string panNumber;
    public string panStatus;
    public string bankAcNumber;
    public string bankAcName;
    public string bankIfsc;
    public string bankName;
    public string bankCity;
    public string isBankVerified;
    public string isKycVerified;
}

public class KYCVerification : MonoBehaviour
{
    /// <summary>
    /// The int values (Aadhaar 0, PAN 1) are what OnSelectID receives and casts back, so reordering
    /// members changes which card a given id selects.
    /// </summary>
    public enum IDType
    {
        Aadhaar,
        PAN,
    }

    /// <summary>
    /// Each member's int value indexes the screens array, so the panels in that array must be
    /// assigned in this same order for ShowScreen to activate the right one.
    /// </summary>
    private enum KYCScreen 
    {
        SelectID,
        FieldPopup,
        CaptureType,
        CaptureScreen,
        Preview,
    }

    /// <summary>
    /// Card type chosen in OnSelectID; the init methods and submit read it to pick texts,
    /// validators and which fields of updateKYCData to fill.
    /// </summary>
    public IDType idType;
    public GameObject[] screens;

    [Header ("Field Popup...")]
    public Text fieldHeading;
    public InputField fieldInput;
    /// <summary>
    /// False while the popup asks for the ID number; OnFieldSubmit sets it true after a valid
    /// number so the same popup is reused for the name.
    /// </summary>
    public bool isEnteringName;

    [Header ("Capture Screen...")]
    public Text captureHeading;
    public Text captureBtText;
    public RawImage capturedImage;
    public GameObject hideCapture;
    public Button continueButton;

    [Header ("Preview Screen...")]
    public Text previewIDNumber;
    public Text previewIDName;
    public Text previewIDLabel;
    public Text photoLabelText;
    public RawImage front;
    public RawImage back;
    public Image img;

    private string idNumber;
    private string idName;

    /// <summary>
    /// Slot key, one of the constants below, recorded before opening the file picker, because the
    /// picker callback gets only a path and needs this to know which texture to replace.
    /// </summary>
    private string imageName;
    /// <summary>
    /// Set by OnSelectCaptureType; true means images come from WebCamera, false means from the file
    /// picker.
    /// </summary>
    public bool useCamera;
    /// <summary>
    /// Which Aadhaar side is being captured: 0 for front, 1 for back; OnClickOnContinue moves it to
    /// 2 after the back, which sends the flow to the preview.
    /// </summary>
    [SerializeField]
    private int adharImgIndex;
    [SerializeField]
    private int fieldEnterIndex;

    private Texture2D adharFrontTex;
    private Texture2D adharBackTex;
    private Texture2D panTex;

    /// <summary>
    /// Request body created in Init with user id and mobile, then filled in steps: images on each
    /// Continue, number and name in OnSubmitDetails.
    /// </summary>
    private UpdateKYCData updateKYCData;
    private PlayerPersonalDetails playerPersonalDetails;

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one returned.
    /// </summary>
    public static KYCVerification instance;
    
    /// <summary>
    /// Slot keys passed to LoadImageFromGallery and matched in the gallery load callbacks.
    /// </summary>
    private const string ADHAR_FRONT = "aadhaar_front";
    private const string ADHAR_BACK = "aadhaar_back";
    private const string PAN_FRONT = "pan_front";

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Requires playerPersonalDetails to be set first, which Start does before calling it.
    /// ShowScreen(SelectID) is immediately followed by OnSelectID, so the selection panel is
    /// replaced by the number popup within the same call.
    /// </summary>
    void Init()
    {
        idNumber = "";
        idName = "";
        adharImgIndex = 0;
        isEnteringName = false;
        ShowScreen(KYCScreen.SelectID);
        updateKYCData = new UpdateKYCData()
        {
            userId = GlobalGameManager.USER_ID + "", 
            mobile = playerPersonalDetails.mobileNo
        };
        // The profile manager's isEditingAdhaar flag decides the card type; false selects PAN.
        OnSelectID(PlayerProfileManager.instance.isEditingAdhaar ? (int)IDType.Aadhaar : (int)IDType.PAN);
    }

    /// <summary>
    /// Clears the previous image and disables Continue until a new one is captured or loaded. The
    /// camera is started only for index 0; for the Aadhaar back side it is already running, because
    /// ShowScreen does not stop it when moving from the capture screen to itself.
    /// </summary>
    void InitCaptureScreen(IDType type)
    {
        capturedImage.texture = null;
        hideCapture.SetActive(true);
        continueButton.interactable = false;

        if (useCamera == false)
        {
            captureBtText.text = "Upload New Image";
            // In upload mode the live camera preview object is hidden.
            screens[(int)KYCScreen.CaptureScreen].transform.Find("Camera/Preview").gameObject.SetActive(false);
        }
        else
        {
            captureBtText.text = "Capture New Image";
            if (adharImgIndex == 0)
                WebCamera.instance.StartCamera();
        }
        switch (type)
        {
            case IDType.PAN:
                captureHeading.text = (useCamera ? "Capture " : "Upload ") + "front side of your PAN Card";
                break;
            case IDType.Aadhaar:
                // Example: Aadhaar with index 1 in camera mode gives "Capture back side of your
                // Aadhaar Card".
                captureHeading.text = (useCamera ? "Capture " : "Upload ") + (adharImgIndex == 0 ? "front " : "back ") + "side of your Aadhaar Card";
                break;
        }
    }

    /// <summary>
    /// Reconfigures the single input popup for either the name or the ID number; Aadhaar numbers
    /// use integer content, PAN numbers alphanumeric, names unrestricted text.
    /// </summary>
    void InitFieldPopup(IDType type)
    {
        fieldInput.text = "";
        if (isEnteringName)
        {
            fieldHeading.text = type == IDType.Aadhaar ? 
                "Please enter your name as shown on your Aadhaar Card" : "Please enter your name as shown on your PAN Card";
            fieldInput.contentType = InputField.ContentType.Standard;
            fieldInput.placeholder.GetComponent<Text>().text = "Enter Name";
        }
        else
        {
            fieldHeading.text = type == IDType.Aadhaar ? "Please Enter Your 12 Digit Aadhaar Number" : "Please Enter Your PAN Number";
            fieldInput.contentType = type == IDType.Aadhaar ? InputField.ContentType.IntegerNumber : InputField.ContentType.Alphanumeric;
            fieldInput.placeholder.GetComponent<Text>().text = "Enter ID Number";
        }
    }

    /// <summary>
    /// Shows the entered number and name with the stored textures; the Back photo slot is shown
    /// only for Aadhaar, so PAN previews a single front image.
    /// </summary>
    void InitPreviewScreen(IDType type)
    {
        previewIDNumber.text = idNumber;
        previewIDName.text = idName;
        previewIDLabel.text = type == IDType.Aadhaar ? "Aadhaar No. :-" : "PAN No. :-";
        photoLabelText.text = type == IDType.Aadhaar ? "Aadhaar Front :-" : "PAN Frontl";
        screens[(int)KYCScreen.Preview].transform.Find("Photos/Back").gameObject.SetActive(type == IDType.Aadhaar);
        if (type == IDType.PAN)
        {
            front.texture = panTex;
        }
        else
        {
            front.texture = adharFrontTex;
            back.texture = adharBackTex;
        }
    }

    /// <summary>
    /// Records which slot the loaded image fills and opens the file picker; the load callback reads it.
    /// </summary>
    void LoadImageFromGallery(string name)
    {
        imageName = name;
        NativeFilePicker.PickFile(OnImageLoadedFromGallary, "image/*");
    }

    /// <summary>
    /// In camera mode the picture is taken into the field for the current slot and shown at once,
    /// enabling Continue. In upload mode only the picker is opened, so capturedTexture stays null,
    /// the final block is skipped, and OnImageLoadedFromGallary updates the display and button
    /// later.
    /// </summary>
    public void OnClickOnCapture()
    {
        Texture2D capturedTexture = null;
        switch (idType)
        {
            case IDType.Aadhaar:
                if (adharImgIndex == 0)
                {
                    if (useCamera == false)
                    {
                        LoadImageFromGallery(ADHAR_FRONT);
                    }
                    else
                    {
                        WebCamera.instance.TakePic(out adharFrontTex);
                        capturedTexture = adharFrontTex;
                    }
                }
                else
                {
                    if (useCamera == false)
                    {
                        LoadImageFromGallery(ADHAR_BACK);
                    }
                    else
                    {
                        WebCamera.instance.TakePic(out adharBackTex);
                        capturedTexture = adharBackTex;
                    }
                }
                break;
            case IDType.PAN:
                if (useCamera == false)
                {
                    LoadImageFromGallery(PAN_FRONT);
                }else
                {
                    WebCamera.instance.TakePic(out panTex);
                    capturedTexture = panTex;
                }
                break;
        }
        if(useCamera == true)
        {
            capturedImage.texture = capturedTexture;
            continueButton.interactable = true;
            hideCapture.SetActive(false);
        }   
    }

    /// <summary>
    /// Hides this screen through its ScreenScript and returns to the main menu; also used as the
    /// callback after the server's reply message.
    /// </summary>
    public void OnClickOnClose()
    {
        GetComponent<ScreenScript>().ToggleScreen(false);
        MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true);
    }

    /// <summary>
    /// Commits the shown image to the request as a Base64 PNG. For Aadhaar it advances
    /// adharImgIndex: from 0 it becomes 1 and the capture screen is reopened for the back; from 1
    /// it becomes 2 and the preview opens. PAN needs one image and goes straight to the preview.
    /// </summary>
    public void OnClickOnContinue()
    {
        switch (idType)
        {
            case IDType.Aadhaar:
                if (adharImgIndex == 0)
                {
                    updateKYCData.aadharFrontImg = Convert.ToBase64String(adharFrontTex.EncodeToPNG());
                }
                else
                {
                    updateKYCData.aadharBackImg = Convert.ToBase64String(adharBackTex.EncodeToPNG());
                }
                adharImgIndex++;
                if (adharImgIndex <= 1)
                {
                    ShowScreen(KYCScreen.CaptureScreen);
                }
                else
                {
                    ShowScreen(KYCScreen.Preview);
                }
                Debug.LogError(adharImgIndex);
                break;
            case IDType.PAN:
                updateKYCData.panImg = Convert.ToBase64String(panTex.EncodeToPNG());
                ShowScreen(KYCScreen.Preview);
                break;
        }
    }

    /// <summary>
    /// Two passes through the same popup: the first checks the ID number with the Utility validator
    /// for the selected card, stores it and reopens the popup for the name; the second accepts any
    /// non-empty name and moves to the capture type choice. Invalid input shows a message and
    /// leaves the step unchanged.
    /// </summary>
    public void OnFieldSubmit()
    {
        bool isValidField = false;
        if (isEnteringName)
        {
            isValidField = fieldInput.text.Length > 0;
        }
        else
        {
            isValidField = idType == IDType.Aadhaar ? Utility.IsValidAdharNo(fieldInput.text) : Utility.IsValidPanNo(fieldInput.text);
        }

        if (isValidField)
        {
            if(isEnteringName)
            {
                idName = fieldInput.text;
                ShowScreen(KYCScreen.CaptureType);
            }
            else
            {
                idNumber = fieldInput.text;
                isEnteringName = true;
                ShowScreen(KYCScreen.FieldPopup);
            }
        }
        else
        {
            if (isEnteringName)
            {
                MainMenuController.instance.ShowMessage("Please enter valid name.", null);
            }
            else
            {
                MainMenuController.instance.ShowMessage("Please enter valid " + idType.ToString() + " number.", null);
            }
        }
    }

    /// <summary>
    /// Picker callback; a null path returns with no change. The file bytes are decoded into a
    /// texture whose 2x2 starting size LoadImage replaces with the image's own size. The texture
    /// goes to the slot named by imageName and to the capture display, then Continue is enabled.
    /// </summary>
    public void OnImageLoadedFromGallary(string imagePath)
    {
        if (imagePath == null)
            return;
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(System.IO.File.ReadAllBytes(imagePath));
        Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        Debug.LogError("imageName = " + imageName);
        capturedImage.texture = image.texture;
        switch (imageName)
        {
            case ADHAR_FRONT:
                adharFrontTex = image.texture;
                break;
            case ADHAR_BACK:
                adharBackTex = image.texture;
                break;
            case PAN_FRONT:
                panTex = image.texture;
                break;
            default:
                Debug.LogError("Un hnadled image name   --->  " + imageName);
                break;
        }
        continueButton.interactable = true;
        hideCapture.SetActive(false);
    }

    /// <summary>
    /// Same slot assignment and display update as the path overload, for an image already wrapped
    /// in a sprite.
    /// </summary>
    private void OnImageLoadedFromGallary(Sprite image)
    {
        Debug.LogError("imageName = " + imageName);
        capturedImage.texture = image.texture;
        switch (imageName)
        {
            case ADHAR_FRONT:
                adharFrontTex = image.texture;
                break;
            case ADHAR_BACK:
                adharBackTex = image.texture;
                break;
            case PAN_FRONT:
                panTex = image.texture;
                break;
            default:
                Debug.LogError("Un hnadled image name   --->  " + imageName);
                break;
        }
        continueButton.interactable = true;
        hideCapture.SetActive(false);
    }

    /// <summary>
    /// Stores the chosen source before opening the capture screen, since InitCaptureScreen reads
    /// useCamera to pick texts and start the camera.
    /// </summary>
    public void OnSelectCaptureType(bool isCamera)
    {
        useCamera = isCamera;
        ShowScreen(KYCScreen.CaptureScreen);
    }

    /// <summary>
    /// The int comes from the UI or from Init and is cast to IDType; the default 0 is Aadhaar.
    /// </summary>
    public void OnSelectID(int id=0)
    {
        idType = (IDType)id;
        ShowScreen(KYCScreen.FieldPopup);
    }

    /// <summary>
    /// A non-empty errorMessage takes precedence: it is shown only when isShowErrorMessage is set,
    /// and the loading screen is removed either way. An empty response also removes loading and
    /// shows a fixed message. For SetKycDetails the JSON reply's message field is shown and
    /// dismissing it closes the KYC screen; other request codes are only logged and leave the
    /// loading screen in place.
    /// </summary>
    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in method OnServerResponseFound serverResponse = " + serverResponse + " requestCode = " + requestCode);
        if (!string.IsNullOrEmpty(errorMessage))
        {
            if (isShowErrorMessage)
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = "Server response not found.";
                }
                MainMenuController.instance.ShowMessage(errorMessage, null);
            }
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
        }
        else
        {

            if (string.IsNullOrEmpty(serverResponse))
            {
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                MainMenuController.instance.ShowMessage("Server response not found.", null);
            }
            else
            {
                switch (requestCode)
                {
                    case RequestType.SetKycDetails:
                        MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                        JsonData jsonData = JsonMapper.ToObject(serverResponse);
                        MainMenuController.instance.ShowMessage(jsonData["message"].ToString(), () => { OnClickOnClose(); });
                        break;
                    default:
                        Debug.LogError("Unhandled Server response " + requestCode);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Fills only the name and number fields for the selected card type, since images were already
    /// added on Continue, then serializes the whole object with LitJson, shows the loading screen
    /// and sends it; the reply arrives in OnServerResponseFound.
    /// </summary>
    public void OnSubmitDetails()
    {
        if (idType == IDType.PAN)
        {
            updateKYCData.panUserName = idName;
            updateKYCData.panNo = idNumber;
        }
        else
        {
            updateKYCData.aadharUserName = idName;
            updateKYCData.aadharNo = idNumber;
        }

        string postParams = JsonMapper.ToJson(updateKYCData);
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        Debug.Log(GameConstants.GAME_URLS[(int)RequestType.SetKycDetails]);
        WebServices.instance.SendRequest(RequestType.SetKycDetails, postParams, true, true, this.OnServerResponseFound);
    }

    /// <summary>
    /// Activates only the panel whose index equals the enum value and hides the rest. The camera is
    /// stopped for every screen except the capture screen, so leaving capture releases it. The
    /// panel's init method then fills its texts from the current state.
    /// </summary>
    private void ShowScreen(KYCScreen type)
    {
        for (int i = 0; i < screens.Length; i++)
        {
            screens[i].SetActive(i == (int)type);
        }
        if (type != KYCScreen.CaptureScreen)
        {
            if (WebCamera.instance != null)
                WebCamera.instance.StopCamera();
        }
        switch (type)
        {
            case KYCScreen.FieldPopup:
                InitFieldPopup(idType);
                break;

            case KYCScreen.CaptureType:
                // The capture-type panel has no init method; its heading is set here from the card
                // type name.
                screens[(int)type].transform.Find("Heading").GetComponent<Text>().text = "Choose how to submit your " + idType.ToString() + " card";
                break;

            case KYCScreen.CaptureScreen:
                InitCaptureScreen(idType);
                break;

            case KYCScreen.Preview:
                InitPreviewScreen(idType);
                break;
        }
    }

    /// <summary>
    /// Runs after Awake; the personal details must be fetched before Init because Init reads the
    /// mobile number from them.
    /// </summary>
    void Start()
    {
        playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
        Init();
    }
}
