/*
 * Plays all audio through the static instance, loading clips by Resources path onto three
 * AudioSources: one for background music, one for effects and a second one-shot channel. PlayVoice
 * picks a clip for a message type from MsgConfig and plays it on the second channel after stopping
 * the effect channel.
 */
using UnityEngine;
using System;
public class SoundManager : MonoBehaviour
{

    public static SoundManager instance;//声音管理类实例
    AudioSource bgmAudio;//bgm的audiosource
    AudioSource soundAudio;//音效的audiosource
    AudioSource soundAudio2;//音效的audiosource
    AudioClip otherClip;

    


    
    void Awake()
    {
        instance = this;
        // Roles follow component order: index 0 is music, 1 is effects and 2 is the second
        // channel, so this GameObject needs at least three AudioSources in that order.
        bgmAudio = transform.GetComponents<AudioSource>()[0];


        soundAudio = transform.GetComponents<AudioSource>()[1];


        soundAudio2 = transform.GetComponents<AudioSource>()[2];

    }

    void Start()
    {


    }

    /// <summary>
    /// 播放bgm
    /// </summary>
    /// <param name="path"></param>
    public void PlayBgm(string path)
    {

        if (bgmAudio.isPlaying)//如果正在播放，停止，切换音乐
        {
            bgmAudio.Pause();
        }
        // If the path does not load an AudioClip, the previous music stays paused and nothing new
        // plays.
        AudioClip clip = Resources.Load(path) as AudioClip;
        if (clip != null)
        {
            bgmAudio.clip = clip;
            bgmAudio.Play();//播放新音乐
        }

    }

    /// <summary>
    /// 暂停bgm
    /// </summary>
    public void PauseBgm()
    {
        if (bgmAudio.isPlaying)
        {
            bgmAudio.Pause();
            bgmAudio.clip = null;
        }

    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="path"></param>
    public void PlaySound(string path)
    {
        //如果正在播放音效，停止切换音效
        if (soundAudio.isPlaying)
        {
            // Stopping first cuts off the current effect so the new one does not overlap it.
            soundAudio.Stop();
        }
        AudioClip clip = Resources.Load(path) as AudioClip;

        if (clip != null)
        {
            //音效只播放一遍
            soundAudio.PlayOneShot(clip);
        }

    }

    /// <summary>
    /// 停止音效
    /// </summary>
    public void PauseSound()
    {
        if (soundAudio.isPlaying)
        {
            soundAudio.Stop();
        }

    }

    /// <summary>
    /// 播放第二音效
    /// </summary>
    /// <param name="path"></param>
    public void PlayOtherSound(string path)
    {
        if (soundAudio2.isPlaying)
        {
            soundAudio2.Stop();
        }
        // The clip is kept in otherClip, so GetAudioClip returns the last clip requested here, or
        // null if that load failed.
        otherClip = Resources.Load(path) as AudioClip;
        if (otherClip != null)
        {

            soundAudio2.PlayOneShot(otherClip);
        }
    }

    public void PauseOtherSound()
    {
        if (soundAudio2.isPlaying)
        {
            soundAudio2.Stop();
        }
    }

    public AudioClip GetAudioClip()
    {
        return otherClip;
    }

    public void PlayVoice(MsgType type)
    {
        uint id = (uint)type;
        MsgConfig.SMsgData Data = new MsgConfig.SMsgData();
        if (MsgConfig.GetInstance().GetMsgConfigByID(id, ref Data))
        {
            // The float overload includes both ends; with Probability 0.3 the voice plays only
            // when f is below 0.3, about 30% of calls.
            float f = UnityEngine.Random.Range(0f, 1f);
            if (f < Data.Probability)
            {
                if (Data.ResList.Count == 1)
                {
                    PauseSound();
                    // A clip already playing on the second channel is not interrupted, except by
                    // EliminateContinue, which PlayOtherSound stops and replaces.
                    if (soundAudio2.isPlaying && type != MsgType.EliminateContinue)
                    {
                        return;
                    }

                    PlayOtherSound(Data.ResList[0]);
                }
                else
                {
                    // The int overload excludes the upper bound, so with three resources index is
                    // 0, 1 or 2.
                    int index = UnityEngine.Random.Range(0, Data.ResList.Count);
                    PauseSound();
                    if (soundAudio2.isPlaying && type != MsgType.EliminateContinue)
                    {
                        return;
                    }

                    PlayOtherSound(Data.ResList[index]);
                }

            }
        }
    }
}
