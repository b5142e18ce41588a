using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds through one source and its music through another, and keeps the
/// sound and music settings, which the save restores.
/// </summary>
public class AudioManager : MonoBehaviour
{
    #region Enums

    public enum UISoundTypes
    {
        Standard,
        Upgrade,
        Error
    }

    #endregion Enums

    #region Events

    public delegate void EnabledChangeEvent(bool isEnabled);
    public static EnabledChangeEvent onSoundEnabledChange;
    public static EnabledChangeEvent onMusicEnabledChange;

    #endregion Events

    #region Public Variables

    public AudioClip beastPowerReady;
    public AudioClip explodeClip;
    public AudioClip genericEnemyCritClip;
    public AudioClip iceShatterClip;
    public AudioClip missileClip;
    public AudioClip poisonDeathClip;
    public AudioClip shieldClip;
    public AudioClip zeroDamageClip;

    #endregion Public Variables

    #region Private Variables

    static AudioManager _instance;
    public static AudioManager instance { get { return _instance; } }

    // Serialized fields that the scene sets.
#pragma warning disable 0649
    [SerializeField] List<AudioClip> _enemyHitClips;
    [SerializeField] AudioClip _uiStandardClip;
    [SerializeField] AudioClip _uiUpgradeClip;
    [SerializeField] AudioClip _uiErrorClip;
    [SerializeField] AudioClip _mainMenuMusic;
    [SerializeField] AudioClip _bossMusic;
#pragma warning restore 0649

    private AudioSource _soundSource;
    private AudioSource _musicSource;
    private IEnumerator _fadeOutMusicRoutine;
    private bool _isSoundEnabled = true;
    private bool _isMusicEnabled = true;

    #endregion Private Variables

    #region Unity Functions

    void Awake()
    {
        _instance = this;

        _soundSource = gameObject.AddComponent<AudioSource>();
        _musicSource = gameObject.AddComponent<AudioSource>();
        _musicSource.loop = true;

        SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
    }

    #endregion Unity Functions

    #region Get / Set Functions

    /// <summary>
    /// Every assignment raises onSoundEnabledChange, so listeners such as the settings toggle
    /// follow the loaded value.
    /// </summary>
    public bool isSoundEnabled
    {
        get { return _isSoundEnabled; }
        set
        {
            _isSoundEnabled = value;
            _soundSource.mute = !value;
            if (onSoundEnabledChange != null)
            {
                onSoundEnabledChange(value);
            }
        }
    }

    /// <summary>
    /// Music keeps playing while it is off, muted, so turning it on again resumes the track.
    /// </summary>
    public bool isMusicEnabled
    {
        get { return _isMusicEnabled; }
        set
        {
            _isMusicEnabled = value;
            _musicSource.mute = !value;
            if (onMusicEnabledChange != null)
            {
                onMusicEnabledChange(value);
            }
        }
    }

    public AudioClip GetRandomEnemyHitClip()
    {
        return EpicRandom.GetRandomElementOfList(_enemyHitClips);
    }

    #endregion Get / Set Functions

    #region Public Functions

    /// <summary>
    /// Plays the clip once, at a random volume and pitch within the given ranges.
    /// </summary>
    public void PlaySound(AudioClip clip, float volumeMin = 1f, float volumeMax = 1f, float pitchMin = 1f, float pitchMax = 1f)
    {
        _soundSource.pitch = EpicRandom.Range(pitchMin, pitchMax);
        _soundSource.PlayOneShot(clip, EpicRandom.Range(volumeMin, volumeMax));
    }

    public void PlayUISound(UISoundTypes soundType)
    {
        switch (soundType)
        {
            case UISoundTypes.Upgrade:
                PlaySound(_uiUpgradeClip);
                break;
            case UISoundTypes.Error:
                PlaySound(_uiErrorClip);
                break;
            default:
                PlaySound(_uiStandardClip);
                break;
        }
    }

    public void PlayMainMenuMusic()
    {
        PlayMusic(_mainMenuMusic);
    }

    public void PlayBossMusic()
    {
        PlayMusic(_bossMusic);
    }

    /// <summary>
    /// Fades the music out over the given real seconds (the game may be paused), then stops it.
    /// </summary>
    public void FadeOutMusic(float duration)
    {
        StopFadeOutMusic();
        _fadeOutMusicRoutine = FadeOutMusicRoutine(duration);
        StartCoroutine(_fadeOutMusicRoutine);
    }

    #endregion Public Functions

    #region Private Functions

    private void PlayMusic(AudioClip music)
    {
        StopFadeOutMusic();
        _musicSource.volume = 1f;
        _musicSource.clip = music;
        _musicSource.Play();
    }

    private void StopFadeOutMusic()
    {
        if (_fadeOutMusicRoutine != null)
        {
            StopCoroutine(_fadeOutMusicRoutine);
            _fadeOutMusicRoutine = null;
        }
    }

    private IEnumerator FadeOutMusicRoutine(float duration)
    {
        float startVolume = _musicSource.volume;
        for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
        {
            _musicSource.volume = startVolume * (1f - time / duration);
            yield return null;
        }

        _musicSource.Stop();
        _fadeOutMusicRoutine = null;
    }

    #endregion Private Functions

    #region Event Handling

    /// <summary>
    /// A first run's SaveBlob holds sound and music on.
    /// </summary>
    void HandleEvent_SaveManager_LoadSaveDataComplete(SaveBlob saveBlob)
    {
        isSoundEnabled = saveBlob.isSoundEnabled;
        isMusicEnabled = saveBlob.isMusicEnabled;

        SaveManager.instance.LoadOk();
    }

    #endregion Event Handling
}
