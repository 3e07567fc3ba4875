/*
 * Runs a single second-by-second countdown bound to a Text and a fill Image, with the fill set to
 * time over 45. ToggleTimer starts or stops the repeating UpdateTime tick and stores a callback
 * fired when the count reaches zero. PauseTimer and ResumeTimer only make ticks skip. ShowTimer
 * and SetTimerText set the display directly, and the countdown sound is driven through
 * SoundManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public static Timer instance;
    public int currentTime = 0;
    private Action OnTimeEndMethod;
    private Text timerText;
    private Image timerBar;
    private bool isPause = false;
    void Awake()
    {
        instance = this;
    }
    public bool IsTimeAvailable()
    {
        // True only above 3 seconds, the same offset ShowTimer subtracts for display.
        if (currentTime <= 3) { return false; }
        else
            return true;
    }
    public void PauseTimer()
    {
        isPause = true;
    }
    public void ResumeTimer()
    {
        isPause = false;
    }
    public void SetTimerText(Text timerText1, Image timerBar1, int currentTime)
    {
        timerText = timerText1;
        timerBar = timerBar1;
        timerText.text = currentTime + "";
        timerBar.fillAmount = currentTime / 45f;
    }
    public void ShowTimer(int remainingTime)
    {
        currentTime = remainingTime;

        // The shown value is 3 below the given time, clamped at 0: 12 shows 9, and 2 shows 0 and
        // stops the timer sound; the sound starts when the given time is 10 or less.
        remainingTime -= 3;

        if (currentTime <= 10)
        {
            SoundManager.instance.ToggleTimerSound(true);
        }
        if (remainingTime < 0)
        {
            remainingTime = 0;
            SoundManager.instance.ToggleTimerSound(false);
        }

        if (timerText != null && timerBar != null)
        {
            timerText.text = remainingTime + "";
            timerBar.fillAmount = remainingTime / 45f;
        }
        else
        {
            Debug.LogError("Null Reference Exception found timer text or timerImage is null ");
        }
    }
    public void ToggleTimer(bool isStart, int startTime = 0, Text timerText1 = null, Image timerBar1 = null, Action timeOverMethod = null)
    {
        // Any running tick is cancelled and the count and text cleared before stopping or
        // restarting, so at most one tick runs.
        if (IsInvoking(nameof(UpdateTime)))
        {
            CancelInvoke(nameof(UpdateTime));
            currentTime = 0;
            if (timerText != null)
            {
                timerText.text = "";
            }
        }

        if (!isStart)
        {
            SoundManager.instance.ToggleTimerSound(false);
            return;
        }
        timerBar = timerBar1;
        timerText = timerText1;
        currentTime = startTime;
        OnTimeEndMethod = timeOverMethod;
        InvokeRepeating(nameof(UpdateTime), 1, 1);
    }
    private void UpdateTime()
    {
        if (isPause) { return; }
        if (currentTime > 0)
        {
            currentTime--;
            timerBar.fillAmount = currentTime / 45f;
            timerText.text = currentTime + "";
            if (currentTime == 0)
            {
                if (OnTimeEndMethod != null)
                    OnTimeEndMethod();
            }
            // Called on every tick from 10 down to 1; SoundManager ignores repeats while the sound is
            // still playing.
            if (currentTime > 0 && currentTime <= 10)
            {
                SoundManager.instance.ToggleTimerSound(true);
            }

        }
    }
}
