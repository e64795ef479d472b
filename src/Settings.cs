/*
 * Restores the music, sound and notification toggles from PlayerPrefs at Start, then sets their
 * icons, the notification check mark and the audio volumes. Each click handler flips its toggle
 * and stores it. Each key stores 0 for on and 1 for off, so a key never written reads as 0 and the
 * setting starts on.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : SingletonBehaviour<Settings> {

    public Image MusicImage;
    public Image SoundImage;
    public Sprite MusinOnSpr, MusicOffSpr, SoundOnSpr, SoundOffSpr;

    public GameObject NotificationCheckGO;

    public AudioSource SoundAudioSource;
    public AudioSource MusicAudioSource;

    public NotificationsManager notificationsManager;
    bool _musicOn;
    bool _soundOn;
    bool _notificationsOn;


    // Use this for initialization
    void Start ()
    {
        _musicOn = PlayerPrefs.GetInt("MusicOn") == 0 ? true : false;
        _soundOn = PlayerPrefs.GetInt("SoundOn") == 0 ? true : false;
        _notificationsOn = PlayerPrefs.GetInt("NotificationsOn") == 0 ? true : false;
        MusicImage.sprite = _musicOn ? MusinOnSpr : MusicOffSpr;
        SoundImage.sprite = _soundOn ? SoundOnSpr : SoundOffSpr;
        NotificationCheckGO.SetActive(_notificationsOn);

        // Start only mutes; a source that is on keeps the volume it already has until a click sets
        // music to 0.6 or sound to 1.
        if (!_musicOn)
            MusicAudioSource.volume = 0;
        if (!_soundOn)
            SoundAudioSource.volume = 0;
    }

    public void OnClick_Music()
    {
        _musicOn = !_musicOn;
        if (_musicOn)
        {
            PlayerPrefs.SetInt("MusicOn", 0);
        }
        else
        {
            PlayerPrefs.SetInt("MusicOn", 1);
        }
        MusicImage.sprite = _musicOn ? MusinOnSpr : MusicOffSpr;
        MusicAudioSource.volume = _musicOn ? 0.6f : 0f;
        SoundManager.Instance.PlaySound(Sounds.ButtonClick);
    }
    public void OnClick_Sound()
    {
        _soundOn = !_soundOn;
        if (_soundOn)
        {
            PlayerPrefs.SetInt("SoundOn", 0);
        }
        else
        {
            PlayerPrefs.SetInt("SoundOn", 1);
        }
        SoundImage.sprite = _soundOn ? SoundOnSpr : SoundOffSpr;
        SoundAudioSource.volume = _soundOn ? 1f : 0f;
        SoundManager.Instance.PlaySound(Sounds.ButtonClick);
    }
    public void OnClick_Notification()
    {
        _notificationsOn = !_notificationsOn;
        NotificationCheckGO.SetActive(_notificationsOn);

        if (_notificationsOn)
        {
            PlayerPrefs.SetInt("NotificationsOn", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NotificationsOn", 1);
        }

        SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        // Called after the new preference is stored, both when enabling and when disabling.
        notificationsManager.EnableIOSNotificationsFromSettings();
    }

    /// <summary>
    /// Returns the in-memory flag, which matches the stored preference once Start has run.
    /// </summary>
    public bool IsNotificationsEnable()
    {
        return _notificationsOn;
    }

}
