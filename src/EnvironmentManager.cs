using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Frame rate, sound and haptics settings behind static calls. One instance lives in the Init
/// scene and is kept across scenes; the settings themselves are kept in PlayerPrefs, so the
/// Is... queries work even before it wakes.
/// </summary>
public class EnvironmentManager : UnitySingleton.MonoBehaviourProtectedSingleton<EnvironmentManager>
{
    public enum FrameRate
    {
        FPS_30 = 30,
        FPS_60 = 60,
        FPS_120 = 120
    }

    public enum AudioType
    {
        SE,
        BGM
    }

    public enum AudioClipItem
    {
        COMMON_BUTTON,
        COMMON_GET_ITEM,
        COMMON_GET_REWARDED,
        GAME_POWER_UP,
        GAME_SHOT
    }

    /// <summary>
    /// One entry of the clip list filled in the inspector.
    /// </summary>
    [System.Serializable]
    public class AudioClipData
    {
        public AudioClipItem _audioClipItem;
        public AudioClip _audioClip;
    }

    /// <summary>
    /// Applied to Application.targetFrameRate when the manager wakes.
    /// </summary>
    public static FrameRate AwakeFrameRate = FrameRate.FPS_60;

    [SerializeField]
    private AudioSource _audioSourceSE;
    [SerializeField]
    private AudioSource _audioSourceBGM;
    [SerializeField]
    private List<AudioClipData> _audioClipDatas = new List<AudioClipData>();

    private const string KeyAudioMute = "EnvironmentAudioMute";
    private const string KeyAudioVolume = "EnvironmentAudioVolume";
    private const string KeyTapticEnable = "EnvironmentTapticEnable";

    protected override void Awake()
    {
        base.Awake();

        // A second copy is destroyed by the singleton base and must not touch the settings.
        if (_Instance != this)
        {
            return;
        }

        SetTargetFrameRate(AwakeFrameRate);
        ApplyAudioSetting(AudioType.SE);
        ApplyAudioSetting(AudioType.BGM);
    }

    #region Frame Rate

    public static void SetTargetFrameRate(FrameRate frameRate)
    {
        Application.targetFrameRate = (int)frameRate;
    }

    #endregion

    #region Audio

    public static bool IsAudioMute(AudioType type)
    {
        return PlayerPrefs.GetInt(KeyAudioMute + type, 0) != 0;
    }

    public static void SetAudioMute(AudioType type, bool isMute)
    {
        PlayerPrefs.SetInt(KeyAudioMute + type, isMute ? 1 : 0);
        PlayerPrefs.Save();
        ApplyAudioSetting(type);
    }

    /// <summary>
    /// volume runs 0 to 1, as AudioSource.volume does.
    /// </summary>
    public static void SetAudioVolume(AudioType type, float volume)
    {
        PlayerPrefs.SetFloat(KeyAudioVolume + type, volume);
        PlayerPrefs.Save();
        ApplyAudioSetting(type);
    }

    /// <summary>
    /// Null when the manager isn't awake or the list has no clip for the item.
    /// </summary>
    public static AudioClip GetAudioClipItem(AudioClipItem item)
    {
        if (_Instance == null)
        {
            return null;
        }

        AudioClipData data = _Instance._audioClipDatas.Find(x => x._audioClipItem == item);
        return data != null ? data._audioClip : null;
    }

    /// <summary>
    /// Plays the source's own clip.
    /// </summary>
    public static void PlayAudio(AudioType type)
    {
        AudioSource source = GetAudioSource(type);
        if (source != null)
        {
            source.Play();
        }
    }

    /// <summary>
    /// Plays the item's clip once on the source; a muted source stays silent.
    /// </summary>
    public static void PlayAudio(AudioType type, AudioClipItem item)
    {
        AudioSource source = GetAudioSource(type);
        AudioClip clip = GetAudioClipItem(item);
        if (source != null && clip != null)
        {
            source.PlayOneShot(clip);
        }
    }

    private static AudioSource GetAudioSource(AudioType type)
    {
        if (_Instance == null)
        {
            return null;
        }
        return type == AudioType.SE ? _Instance._audioSourceSE : _Instance._audioSourceBGM;
    }

    /// <summary>
    /// Copies the kept mute and volume onto the type's source.
    /// </summary>
    private static void ApplyAudioSetting(AudioType type)
    {
        AudioSource source = GetAudioSource(type);
        if (source != null)
        {
            source.mute = IsAudioMute(type);
            source.volume = PlayerPrefs.GetFloat(KeyAudioVolume + type, 1f);
        }
    }

    #endregion

    #region Taptic

    /// <summary>
    /// On by default.
    /// </summary>
    public static bool IsTapticEnable
    {
        get { return PlayerPrefs.GetInt(KeyTapticEnable, 1) != 0; }
        set
        {
            PlayerPrefs.SetInt(KeyTapticEnable, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Reaches the haptics only while they are enabled.
    /// </summary>
    public static void LaunchTapticImpact(TapticPlugin.ImpactFeedback style)
    {
        if (IsTapticEnable)
        {
            TapticPlugin.TapticManager.Impact(style);
        }
    }

    #endregion
}
