/*
 * Keeps one music source and one effect source on its own object. PlayBGM swaps the looping music,
 * and PlayEffect either fires a one-shot or replaces the looping effect, with each clip found by
 * name through GetClip.
 */
using UnityEngine;

/// <summary>
/// Plays music and effects by clip name; a name with no clip plays a blank placeholder. Kept across
/// scene loads.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public AudioClip[] clips = new AudioClip[0];
    AudioSource bgmSource;
    AudioSource effectSource;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Two separate sources, so music and a looping effect never take each other's clip.
        bgmSource = gameObject.AddComponent<AudioSource>();
        effectSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// 循环播放背景音乐，替换正在播放的
    /// </summary>
    public void PlayBGM(string clipName)
    {
        bgmSource.clip = GetClip(clipName);
        bgmSource.loop = true;
        bgmSource.Play();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayEffect(string clipName)
    {
        PlayEffect(clipName, false);
    }

    public void PlayEffect(string clipName, bool isLoop)
    {
        AudioClip clip = GetClip(clipName);
        if (isLoop)
        {
            effectSource.clip = clip;
            effectSource.loop = true;
            effectSource.Play();
        }
        else
        {
            // PlayOneShot leaves effectSource.clip alone, so a looping effect keeps playing under
            // the one-shot.
            effectSource.PlayOneShot(clip);
        }
    }

    AudioClip GetClip(string clipName)
    {
        // Lookup order is the clips array, then Resources by path, then a new one-sample mono clip
        // at 44100 Hz, so the result is never null.
        foreach (AudioClip clip in clips)
        {
            if (clip.name == clipName)
            {
                return clip;
            }
        }
        AudioClip loaded = Resources.Load<AudioClip>(clipName);
        if (loaded != null)
        {
            return loaded;
        }
        return AudioClip.Create(clipName, 1, 1, 44100, false);
    }
}
