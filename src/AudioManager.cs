/*
 * Keeps the audio state as flags and collections rather than playing sources. PlayMusic and
 * StopMusic set the current track and the playing flag, PlaySound records a sound in both the
 * playing set and the ordered history unless sound is switched off in PlayerSettingData, and an
 * application pause sets isPause until UnPauseAll clears it. IsMusicAudible combines these with
 * the volume and the music switch.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音管理：背景音乐和音效。音乐、音效开关来自设置(PlayerSettingData)。
/// 记录正在播放的音乐和音效。
/// </summary>
public class AudioManager : MonoSingletonBase<AudioManager>
{
    /// <summary>
    /// 当前背景音乐，isMusicPlaying为false时没有播放
    /// </summary>
    public MusicName curMusic;
    public bool isMusicPlaying;
    /// <summary>
    /// 暂停中(应用切到后台)
    /// </summary>
    public bool isPause;
    /// <summary>
    /// 正在播放的音效(循环音效停止前一直在这里)
    /// </summary>
    public HashSet<SoundName> playingSounds = new HashSet<SoundName>();
    /// <summary>
    /// 播放过的音效，按播放顺序
    /// </summary>
    public List<SoundName> playedSounds = new List<SoundName>();

    private float musicVolume = 100;

    /// <summary>
    /// 音乐音量 0-100
    /// </summary>
    public float MusicVolume
    {
        get { return musicVolume; }
        // Out-of-range values are clamped: 150 becomes 100 and -5 becomes 0.
        set { musicVolume = Mathf.Clamp(value, 0, 100); }
    }

    /// <summary>
    /// 背景音乐能否听到
    /// </summary>
    public bool IsMusicAudible
    {
        get { return isMusicPlaying && !isPause && musicVolume > 0 && SingletonBase<PlayerSettingData>.Instance.MusicState; }
    }

    public override void Init()
    {
        // The volume follows the music switch only here; a later change of the switch leaves it,
        // though IsMusicAudible still checks the switch.
        MusicVolume = SingletonBase<PlayerSettingData>.Instance.MusicState ? 100 : 0;
    }

    public void PlayMusic(MusicName musicName)
    {
        curMusic = musicName;
        isMusicPlaying = true;
    }

    public void StopMusic()
    {
        isMusicPlaying = false;
    }

    /// <summary>
    /// 音效关闭时不播放
    /// </summary>
    public void PlaySound(SoundName soundName)
    {
        if (!SingletonBase<PlayerSettingData>.Instance.SoundState)
        {
            return;
        }
        // The set holds a sound once however often it plays, so one StopSound removes it; the
        // history list keeps every play.
        playingSounds.Add(soundName);
        playedSounds.Add(soundName);
    }

    public void StopSound(SoundName soundName)
    {
        playingSounds.Remove(soundName);
    }

    public void UnPauseAll()
    {
        isPause = false;
    }

    private void OnApplicationPause(bool pause)
    {
        // Resuming does not clear the flag; only UnPauseAll does.
        if (pause)
        {
            isPause = true;
        }
    }
}
