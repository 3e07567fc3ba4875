using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FortuneWheelScript : MonoBehaviour
{
    public Transform wheel;
    public Text remainingTimeText;

    private const int TOTAL_COLUMNS_IN_WHEEL = 15;
    private Quaternion initialWheelRotation;
    private int columnIndex;
    private const float duration = 5f;
    private const int numberOfRounds = 5;
    private bool isSpinning;

    const string PREFS_KEY = "spinRemainingTime";
    bool isSpinAvailable;

    public List<int> prizes;
    TimeSpan oneSecond = new TimeSpan(0, 0, 1);
    TimeSpan remainingTime = new TimeSpan(0, 0, 20);
    int prizeCoins;

    private void AddRewardCoins(string coins)
    {
        Debug.Log("Adding Reward of " + coins);
        prizeCoins = int.Parse(coins);
        string requestToSend = JsonMapper.ToJson(new AddRewardData() { userId = GlobalGameManager.USER_ID.ToString(), coins = coins });
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true);
        WebServices.instance.SendRequest<string>(RequestType.AddRewardCoins, requestToSend, true, true, OnServerResponseFound);
    }

    private int GetElderSiblingIndex(int difference, int fromSiblingIndex, Transform originalSibling)
    {
        int targetSibling = fromSiblingIndex;
        targetSibling -= 3;
        if (targetSibling < 0)
        {
            targetSibling = originalSibling.parent.childCount - targetSibling;
        }
        return targetSibling;
    }

    private void GetServerTime()
    {
        PlayerPersonalDetails playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
        LoginData loginDataForAccount = new LoginData();
        LoginType loginType = GlobalGameManager.instance.GetLoginType();
        loginDataForAccount.email = loginType == LoginType.PHONE ? playerPersonalDetails.mobileNo : playerPersonalDetails.socialId;
        loginDataForAccount.password = loginType == LoginType.PHONE ? playerPersonalDetails.password : playerPersonalDetails.socialId;
        loginDataForAccount.LoginType = loginType == LoginType.PHONE ? "phone" : GameConstants.FACEBOOK_LOGIN_TYPE;
        loginDataForAccount.deviceId = GlobalGameManager.instance.GetDeviceId();
        string requestToSend = JsonMapper.ToJson(loginDataForAccount);
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true);
        WebServices.instance.SendRequest<string>(RequestType.Login, requestToSend, true, true, OnServerResponseFound);
    }

    private void GetSpinPrizes()
    {
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true);
        WebServices.instance.SendRequest<string>(RequestType.GetSpinWheelPrizes, "{}", true, true, OnServerResponseFound);
    }

    public void OnClickOnButton(string eventName)
    {
        if (eventName == "spin")
        {
            Spin();
        }
        else if (eventName == "close")
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.FORTUNE_WHEEL, true, false);
        }
        else
        {
            Debug.LogError("Unhandled event found " + eventName);
        }
    }

    void OnDestroy()
    {
        PlayerPrefs.SetString(PREFS_KEY, remainingTime.ToString());
    }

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
                MainMenuController.instance.ShowMessage(errorMessage);
            }

            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            return;
        }

        if (string.IsNullOrEmpty(serverResponse))
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            MainMenuController.instance.ShowMessage("Server response not found.");
            return;
        }

        if (requestCode == RequestType.Login)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            Debug.Log(serverResponse);
            JsonData parsedServerResponse = JsonMapper.ToObject(serverResponse);
            if (parsedServerResponse["status"].Equals(true))
            {
                SetTimer(parsedServerResponse["result"]["lastSpinDate"].ToString());
            }
            else
            {
                string message = "";

                if (serverResponse.Contains("response"))
                {
                    message = parsedServerResponse["response"].ToString();
                }
                else
                {
                    message = parsedServerResponse["message"].ToString();
                }

                if (message.Contains("User Not Verified"))
                {
                    string emailId = parsedServerResponse["result"][0]["emailId"].ToString();
                }
                else if (message.Contains("User is blocked by admin"))
                {
                    MainMenuController.instance.ShowMessage(message + " get in touch with us to unblock your record", () =>
                    {
                        Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                    }, () =>
                    {
                        return;
                    }, "Contact Us", "Cancel");
                }
                else if (!message.Contains("Device Id not matched") && isShowErrorMessage && message.Length > 0)
                {
                    MainMenuController.instance.ShowMessage(message);
                }
            }
        }
        else if (requestCode == RequestType.AddRewardCoins)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);

            JsonData parsedServerResponse = JsonMapper.ToObject(serverResponse);

            if (serverResponse.Contains("message"))
            {
                string message = "";
                if (prizeCoins == 0)
                {
                    message = "Better luck next time!";
                }
                else
                {
                    message = parsedServerResponse["message"].ToString();
                }

                MainMenuController.instance.ShowMessage(message, () =>
                {
                    OnClickOnButton("close");
                    MainMenuController.instance.FetchUserRecords(false);
                });
            }
            else
            {
                MainMenuController.instance.ShowMessage("Something went wrong.", () =>
               {
                   OnClickOnButton("close");
                   MainMenuController.instance.FetchUserRecords(false);
               });
            }
        }
        else if (requestCode == RequestType.GetSpinWheelPrizes)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            Debug.Log(serverResponse);
            JsonData parsedServerResponse = JsonMapper.ToObject(serverResponse);
            if (parsedServerResponse["status"].Equals(true))
            {
                prizes = new List<int>();
                int prizeCount = parsedServerResponse["result"].Count;
                for (int i = 0; i < (prizeCount >= TOTAL_COLUMNS_IN_WHEEL ? TOTAL_COLUMNS_IN_WHEEL : prizeCount); i++)
                {
                    string value = parsedServerResponse["result"][i]["value"].ToString();
                    prizes.Add(int.Parse(value));
                }

                UpdatePrizes();
            }
            else
            {
                MainMenuController.instance.ShowMessage(parsedServerResponse["message"].ToString(), () =>
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.FORTUNE_WHEEL, false, true, "", false, true);
                });
            }

        }
        else
        {
            Debug.LogError("Unhandled Server response " + requestCode);
        }

    }

    void SetTimer(string serverTimer)
    {
        if (serverTimer != "" && serverTimer != "0000-00-00 00:00:00")
        {
            DateTime lastSpinDate = DateTime.Parse(serverTimer); //The time of the start event
            remainingTime = new TimeSpan(24, 0, 0) - (DateTime.Now - lastSpinDate);
        }
        else {
            remainingTime = new TimeSpan(0, 0, 0);
        }

        if (remainingTime.TotalSeconds <= 1)
        {
            ToggleSpinAvailable(true);
        }
        else
        {
            ToggleSpinAvailable(false);
            ToggleCountDown(true);
        }
    }

    private void Spin()
    {
        if (isSpinning || !isSpinAvailable)
            return;
        isSpinning = true;
        isSpinAvailable = false;

        columnIndex = UnityEngine.Random.Range(0, TOTAL_COLUMNS_IN_WHEEL);
        string value = wheel.GetChild(columnIndex).Find("Text").GetComponent<Text>().text;
        wheel.rotation = initialWheelRotation;
        float angle = 24f * columnIndex + 1800;
        wheel.DORotate(Vector3.forward * angle, duration, RotateMode.LocalAxisAdd).OnComplete(() =>
        {
            isSpinning = false;
            remainingTime = new TimeSpan(0, 30, 0);
            ToggleCountDown(true);
            AddRewardCoins(value);
        });
    }

    void Start()
    {
        remainingTimeText.text = "";
        initialWheelRotation = wheel.transform.rotation;
        GetSpinPrizes();
    }

    void ToggleCountDown(bool isStart)
    {
        if (isStart)
        {
            if (!IsInvoking(nameof(UpdateTime)))
            {
                InvokeRepeating(nameof(UpdateTime), 1, 1);
            }

        }
        else
        {
            if (IsInvoking(nameof(UpdateTime)))
            {
                CancelInvoke(nameof(UpdateTime));
            }
        }
    }

    void ToggleSpinAvailable(bool isShow)
    {
        isSpinAvailable = isShow;
        if (isShow)
        {
            remainingTimeText.text = "Spin is Available";
        }
    }

    private void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.LogError(remainingTime);
            remainingTime = new TimeSpan(0, 0, 2);
            isSpinning = false;

            ToggleCountDown(true);
            PlayerPrefs.SetString(PREFS_KEY, remainingTime.ToString());
        }
#endif
    }

    private void UpdatePrizes()
    {
        if (prizes.Count == 0)
            return;

        for (int i = 0; i < wheel.childCount; i++)
        {

            string prizeText = "";
            if (i <= prizes.Count - 1)
            {
                prizeText = prizes[i].ToString();
            }
            else
            {
                prizeText = prizes[UnityEngine.Random.Range(0, prizes.Count)].ToString();
            }
            wheel.GetChild(i).Find("Text").GetComponent<Text>().text = prizeText;
        }
        GetServerTime();
    }

    private void UpdateTime()
    {
        remainingTime = remainingTime.Subtract(oneSecond);

        remainingTimeText.text = "Please come back after " + remainingTime.Hours + ":" + remainingTime.Minutes + ":" + remainingTime.Seconds;

        if (remainingTime.TotalSeconds <= 1)
        {
            ToggleCountDown(false);
            ToggleSpinAvailable(true);
        }
    }

}
