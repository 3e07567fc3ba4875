/*
 * Plays the game's audio and vibration, gated by the SOUND, MUSIC and VIBRATION flags of the
 * global settings data. Other scripts reach it through the static instance set in Awake. Click and
 * card-move sounds are spawned as prefab copies and destroyed after the clip's length. Timer and
 * winning sounds keep a reference, so a second start is refused and a stop call can end them
 * early. Background music is started or stopped once by Init, 0.2 s after Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource bgSound;

    public GameObject clickSoundPrefab;
    public GameObject cardMoveSoundPrefab;
    public GameObject winningSoundPrefab;
    public GameObject timerSoundPrefab;

    /// <summary>
    /// Lengths in seconds used as the destroy delay for each spawned sound; Init overwrites them
    /// with the prefabs' clip lengths, so until then the serialized values apply.
    /// </summary>
    [SerializeField] private float clickSoundLength;
    [SerializeField] private float cardMoveSoundLength;
    [SerializeField] private float winningSoundLength;
    [SerializeField] private float timerSoundLength;

    /// <summary>
    /// Held so a stop call can end the current copy early and a repeat start can be refused while
    /// it plays; once its object is destroyed Unity makes it compare equal to null, so a new copy
    /// can be made.
    /// </summary>
    private AudioSource winningAudioSource;
    private AudioSource timerAudioSource;
    private void Awake()
    {
        instance = this;
    }
    void Init()
    {
        clickSoundLength = clickSoundPrefab.GetComponent<AudioSource>().clip.length;
        cardMoveSoundLength = cardMoveSoundPrefab.GetComponent<AudioSource>().clip.length;
        winningSoundLength = winningSoundPrefab.GetComponent<AudioSource>().clip.length;
        timerSoundLength = timerSoundPrefab.GetComponent<AudioSource>().clip.length;

        if (GlobalGameManager.instance.GetSettingsData().settings[(int)SettingsType.MUSIC])
        {
            ToggleBgMusic(true);
        }
        else
        {
            ToggleBgMusic(false);
        }
    }
    public void PlayCardMoveSound()
    {
        if (GlobalGameManager.instance.GetSettingsData().settings[(int)SettingsType.SOUND])
        {
            Destroy(Instantiate(cardMoveSoundPrefab, Vector3.zero, Quaternion.identity), cardMoveSoundLength);
        }
    }
    public void PlayClickSound()
    {
        if (GlobalGameManager.instance.GetSettingsData().settings[(int)SettingsType.SOUND])
        {
            Destroy(Instantiate(clickSoundPrefab, Vector3.zero, Quaternion.identity), clickSoundLength);
        }
    }
    void Start()
    {
        Invoke(nameof(Init), 0.2f);
    }
    public void ToggleBgMusic(bool isPlay)
    {
        if (isPlay)
        {
            bgSound.Play();
        }
        else
        {
            bgSound.Stop();
        }
    }
    public void ToggleTimerSound(bool isShow)
    {
        // Stopping, or the sound setting being off, tears down any running copy instead of
        // spawning one; Timer uses this path to silence the countdown.
        if (isShow == false || GlobalGameManager.instance.GetSettingsData().settings[(int)SettingsType.SOUND] == false)//remove 
        {
            if (timerAudioSource != null)//destroy game object 
            {
                timerAudioSource.Stop();
                Destroy(timerAudioSource.gameObject);
            }
            return;
        }

        if (timerAudioSource != null && timerAudioSource.isPlaying)
        {
            Debug.LogError("Cannot play multiple times timer sound");
            return;
        }

        timerAudioSource = Instantiate(timerSoundPrefab, Vector3.zero, Quaternion.identity).GetComponent<AudioSource>();
        Destroy(timerAudioSource.gameObject, timerSoundLength);
    }
    public void ToggleWinningSound(bool isShow)
    {
        if (isShow == false || GlobalGameManager.instance.GetSettingsData().settings[(int)SettingsType.SOUND] == false)//remove 
        {
            if (winningAudioSource != null)//destroy game object 
            {
                winningAudioSource.Stop();
                Destroy(winningAudioSource.gameObject);
            }
            return;
        }

        if (winningAudioSource != null && winningAudioSource.isPlaying)
        {
            Debug.LogError("Cannot play multiple times winning audio sound");
            return;
        }

        winningAudioSource = Instantiate(winningSoundPrefab, Vector3.zero, Quaternion.identity).GetComponent<AudioSource>();
        Destroy(winningAudioSource.gameObject, winningSoundLength);
    }
    public void Vibrate()
    {
        if (GlobalGameManager.instance.GetSettingsData().settings[(int)SettingsType.VIBRATION])
        {
            Handheld.Vibrate();
        }
    }
}
