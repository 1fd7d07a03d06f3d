/*
 * Plays game audio through three AudioSource components (background music, sound effects and
 * voice-over), which are created together on one persistent GameObject the first time any of them
 * is accessed. Clips come either from Resources or from raw files decoded into mono 44.1 kHz
 * samples. Each play request is routed by SoundType to the matching source, which drops its
 * previous clip and restarts. A coroutine started at creation polls the three sources and raises
 * OnStartPlay or OnStopPlay when their playing state changes.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
///<summary>
///音频管理器
///</summary>
public class AudioManager:Singleton<AudioManager>
{
    /// <summary>
    /// Selects which of the three sources a call acts on; each value maps to one source, so a new
    /// sound of the same type cuts off the previous one.
    /// </summary>
    public enum SoundType
    {
        BackgroundMusic,
        SFX,
        VoiceOver
    }


    /// <summary>
    /// 暂时废弃
    /// </summary>
    private AudioSource[] m_AudioSources;
    private AudioSource m_BgAudioSource;
    private AudioSource m_SFXAudioSource;
    private AudioSource m_VoiceOverAudioSource;
    /// <summary>
    /// Reading any of the three properties while its field is null rebuilds all three sources on a
    /// new GameObject, and Unity's null check also treats a destroyed component as null.
    /// </summary>
    public AudioSource BgAudioSource {
        get {
            if(m_BgAudioSource==null)
            {
                InitAudioSources();
            }
            return m_BgAudioSource;
        }
    }
    public AudioSource SFXAudioSource {
        get {
            if (m_SFXAudioSource == null)
            {
                InitAudioSources();
            }
            return m_SFXAudioSource;
        }
    }
    public AudioSource VoiceOverAudioSource {
        get {
            if (m_VoiceOverAudioSource == null)
            {
                InitAudioSources();
            }
            return m_VoiceOverAudioSource;
        }
    }
    /// <summary>
    /// Playing state seen at the previous poll in SoundEvent, compared with the current state to
    /// detect starts and stops.
    /// </summary>
    private bool isBgPlaying;
    private bool isSFXPlaying;
    private bool isVoiceOverPlaying;
    /// <summary>
    /// 参数代表正在播放的音频
    /// </summary>
    public event UnityEngine.Events.UnityAction<AudioSource,AudioClip> OnStartPlay;
    /// <summary>
    /// Raised when a polled source goes from playing to not playing, which covers a clip ending,
    /// Stop and Pause.
    /// </summary>
    public event UnityEngine.Events.UnityAction<AudioSource, AudioClip> OnStopPlay;
    private AudioManager()
    {
    }




    /// <summary>
    /// 音量范围 [0,1]
    /// </summary>
    /// <param name="p"></param>
    /// <param name="st"></param>
    public void SetAudioSourceVolume(float p=1,SoundType st=SoundType.BackgroundMusic)
    {
        // Unity clamps AudioSource.volume to 0..1, so a value such as 1.5 plays at full volume.
        switch (st)
        {
            case SoundType.BackgroundMusic:
                BgAudioSource.volume = p;
                break;
            case SoundType.SFX:
                SFXAudioSource.volume = p;
                break;
            case SoundType.VoiceOver:
                VoiceOverAudioSource.volume =p;
                break;
            default:
                break;
        }
    }
    public AudioClip PlaySound(string clipName, SoundType st = SoundType.SFX,bool isLoop=false)
    {
        // Null or empty names return null without logging, unlike a name that is not found.
        if (string.IsNullOrEmpty(clipName))
        {
            return null;
        }
		// The name is a path relative to a Resources folder, without extension.
		var clip = Resources.Load<AudioClip>(clipName);
        if (!clip)
        {
            Log.e("can't find audio clip named:" + clipName);
            return null;
        }
        PlaySound(clip, st,isLoop);
        return clip;
    }
    /// <summary>
    /// 播放StreamingAssets下nexa格式的音频
    /// </summary>
    /// <param name="clipName"></param>
    /// <param name="st"></param>
    /// <param name="isLoop"></param>
    public void PlayStreamingAssetsSound(string clipName, SoundType st = SoundType.SFX, bool isLoop = false)
    {
        // A read or decode failure comes back as null here, so it is logged again as a missing
        // clip.
        AudioClip clip =LoadAudioClipFromStreamAssets(clipName);
        if (!clip)
        {
            Log.e("can't find audio clip named:" + clipName);
            return;
        }
        PlaySound(clip, st, isLoop);
    }
    public void PlaySound(AudioClip clip, SoundType st = SoundType.SFX,bool isLoop=false)
    {
        switch (st)
        {
            case SoundType.BackgroundMusic:
                PlaySound(BgAudioSource, clip,isLoop);
                break;
            case SoundType.SFX:
                PlaySound(SFXAudioSource, clip, isLoop);
                break;
            case SoundType.VoiceOver:
                PlaySound(VoiceOverAudioSource, clip, isLoop);
                break;
            default:
                break;
        }
    }
    public void StopSound(SoundType st)
    {
        switch (st)
        {
            case SoundType.BackgroundMusic:
                BgAudioSource.Stop();
                break;
            case SoundType.SFX:
                SFXAudioSource.Stop();
                break;
            case SoundType.VoiceOver:
                VoiceOverAudioSource.Stop();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Returns null without touching the source when either argument is null; otherwise it returns
    /// the same source it was given.
    /// </summary>
    public AudioSource PlaySound(AudioSource source, AudioClip clip, bool isLoop=false)
    {
        if (source == null || clip == null)
        {
            return null;
        }
        //先卸载之前的音频
        if (source.clip!=null)
        {
            // The old clip is unloaded only when the names differ, so replaying a clip with the
            // same name keeps it loaded.
            if (source.clip.name!=clip.name)
            {
                if (source.clip)
                {
                    Resources.UnloadAsset(source.clip);
                }
            }

        }
       
        // Stop before Play makes the new clip start from its beginning even if the source was
        // already playing.
        source.loop = isLoop;
        source.clip = clip;
        source.Stop();
        source.Play();
        return source;
    }
    void InitAudioSources()
    {
        GameObject go = new GameObject("AudioSources");
        m_BgAudioSource = go.AddComponent<AudioSource>();
        m_SFXAudioSource = go.AddComponent<AudioSource>();
        m_VoiceOverAudioSource=go.AddComponent<AudioSource>();
        // Keeps the sources alive across scene loads.
        GameObject.DontDestroyOnLoad(go);
        var runner=go.AddComponent<CoroutineRunner>();
        // The polling coroutine runs on this same GameObject, so it stops if that object is
        // destroyed.
        runner.StartCoroutine(SoundEvent());
    }
    /// <summary>
    /// Plays whatever clip each source currently holds; a source with no clip stays silent.
    /// </summary>
    public void Play()
    {
        BgAudioSource.Play();
        SFXAudioSource.Play();
        VoiceOverAudioSource.Play();
    }
    public void Replay(SoundType st)
    {
        switch (st)
        {
            case SoundType.BackgroundMusic:
                BgAudioSource.Stop();
                BgAudioSource.Play();
                break;
            case SoundType.SFX:
                SFXAudioSource.Stop();
                SFXAudioSource.Play();
                break;
            case SoundType.VoiceOver:
                VoiceOverAudioSource.Stop();
                VoiceOverAudioSource.Play();
                break;
            default:
                break;
        }
    }
    public void Pause()
    {
        BgAudioSource.Pause();
        SFXAudioSource.Pause();
        VoiceOverAudioSource.Pause();
    }

    public AudioClip LoadAudioClipFromStreamAssets(string path)
    {
        try
        {
            // Any exception, such as a missing file, is logged at debug level and turned into a
            // null return.
            string fullPath = GeneralUtils.getFilePath(path, false, "nexa");
            byte[] buf = File.ReadAllBytes(fullPath);
            return CreateAudioClipFromBytes(buf, Path.GetFileName(fullPath));
        }
        catch (Exception e)
        {
            Log.d(e.Message + "\n" + e.StackTrace);
        }
        return null;
    }
    IEnumerator SoundEvent()
    {
        while (true)
        {
            isBgPlaying = CheckAudioSource(BgAudioSource, isBgPlaying);
            isSFXPlaying = CheckAudioSource(SFXAudioSource, isSFXPlaying);
            isVoiceOverPlaying = CheckAudioSource(VoiceOverAudioSource, isVoiceOverPlaying);
            // The four yields wait four frames, so state is sampled every fourth frame, and a
            // sound that starts and ends between two samples raises neither event.
            yield return 0;
            yield return 0;
            yield return 0;
            yield return 0;

        }
    }
    /// <summary>
    /// 检查音频的状态
    /// </summary>
    /// <param name="audioSource"></param>
    /// <param name="isPlayingBefore"></param>
    /// <returns></returns>
    bool CheckAudioSource(AudioSource audioSource, bool isPlayingBefore)
    {
        // A destroyed or missing source reports not playing and raises no event.
        if (audioSource)
        {
            if (audioSource.isPlaying && !isPlayingBefore)
            {
                //根据回调，发布事件
                if (OnStartPlay != null)
                {
                    OnStartPlay(audioSource, audioSource.clip);
                }
            }
            if (!audioSource.isPlaying && isPlayingBefore)
            {
                //根据回调，发布事件
                if (OnStopPlay != null)
                {
                    OnStopPlay(audioSource, audioSource.clip);
                }
            }
            return audioSource.isPlaying;
        }
        return false;
    }
    public static AudioClip CreateAudioClipFromBytes(byte[] bytes, string name = "clip")
    {
        if (bytes == null)
        {
            return null;
        }
        /* wav格式的文件的前44个字节包含了要的信息，第44个字节是音频数据的第一个字节，
         * 因为音频数据都是以小端格式编码的，所以Unity引擎也是这种格式
         * nexa格式的文件就直接是音频数据*/
        float[] samples = ConvertByteToFloat(bytes);
        // Every buffer is treated as mono 44.1 kHz samples, one per four bytes; for example, a
        // 10-byte buffer yields 2 samples and its last 2 bytes are ignored.
        AudioClip clip = AudioClip.Create(name, samples.Length, 1, 44100, false,false);
        clip.SetData(samples, 0);
        return clip;
    }
  
    /// <summary>
    /// unity引擎没有直接提供从byte转为float的api
    /// </summary>
    /// <param name="array"></param>
    /// <returns></returns>
    private static float[] ConvertByteToFloat(byte[] array)
    {
        float[] floatArr = new float[array.Length / 4];
        for (int i = 0; i < floatArr.Length; i++)
        {
            // Each four-byte group is reversed inside the caller's array itself, so the input is
            // read as big-endian and is left byte-swapped afterwards.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(array, i * 4, 4);
            // Each group is a 32-bit integer sample; dividing by 2^31 scales it, so a raw
            // -2147483648 becomes -1.
            floatArr[i] = BitConverter.ToInt32(array, i * 4) / (float)0x80000000;
        }
        return floatArr;
    }
}
