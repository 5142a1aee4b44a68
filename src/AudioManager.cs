/*
 * Plays background music and sound effects through two child AudioSources, looking up clips by
 * name in a dictionary that Awake fills once from ResourceManager. Awake must run before any play
 * or volume call. It sets the static instance, loads the clips, finds the children named
 * "AudioSource_Music" and "AudioSource_Sound", and sets each source's volume to 1 or 0 from the
 * on/off settings stored in ArchiveData. An effect is skipped while the sound volume is 0. It is
 * also skipped when it has the same name as the last effect played in the current half-second
 * window that Update counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Keys are AudioClip names. Dictionary.Add throws on a duplicate key, so two clips with the
    /// same name in the Music folder make Awake throw.
    /// </summary>
    public Dictionary<string, AudioClip> allAudioClip = new Dictionary<string, AudioClip>();
    bool isLoad = true;
    public static AudioManager instance;
    private AudioSource _musicAudioSource;
    private AudioSource _soundAudioSource;
    public List<AudioClip> clipList;
    private float _targetMusicVolume = 0.1f;
    private bool _isSoundVolumeOn = true;
    public bool _isMusicVolumeOn = true;

    public bool isSoundVolumeOn
    {
        get { return _isSoundVolumeOn; }
        // The assigned value is not stored; any assignment rereads the sound setting from
        // ArchiveData and applies it to the sound source.
        set
        {
            SoundVolume();
        }
    }

    public bool isMusicVolumeOn
    {
        get { return _isMusicVolumeOn; }
        set { MusicVolume(); }
    }

    public float GetSourcesVolume()
    {
        // Assigning through the property runs SoundVolume, so this also pushes the stored setting
        // onto the sound source before returning 1 or 0.
        isSoundVolumeOn = ArchiveData.GetInstance().GetSoundIsOn();
        return isSoundVolumeOn ? 1.0f : 0.0f;
    }

    public void MusicVolume()
    {
        _isMusicVolumeOn = ArchiveData.GetInstance().GetMusicIsOn();
        // When music is off the volume drops to _m_minVolume (0), so the music keeps playing but
        // cannot be heard.
        float volume = _isMusicVolumeOn ? 1.0f : _m_minVolume;
        _musicAudioSource.volume = volume;
    }

    public void SoundVolume()
    {
        _isSoundVolumeOn = ArchiveData.GetInstance().GetSoundIsOn();
        float volume = isSoundVolumeOn ? 1.0f : _m_minVolume;
        _soundAudioSource.volume = volume;
    }

    private const float _m_minVolume = 0.0f;

    public bool isMusicMute = false;
    public bool isSoundMute = false;

    void Awake()
    {
        instance = this;
        LoadAllAudioClip();
        // transform.Find searches only direct children by name. If either child is missing,
        // GetComponent is called on null and throws.
        _musicAudioSource = transform.Find("AudioSource_Music").GetComponent<AudioSource>();
        _soundAudioSource = transform.Find("AudioSource_Sound").GetComponent<AudioSource>();
        MusicVolume();
        SoundVolume();
    }

    void LoadAllAudioClip()
    {
        // The isLoad guard matters because a second pass would Add the same names again and throw.
        if (isLoad)
        {
            clipList = ResourceManager.GetInstance().GetAllAudioClip();
            foreach (AudioClip ac in clipList)
            {
                allAudioClip.Add(ac.name, ac);
            }
            isLoad = false;
        }
    }

    public void PauseBackgroundMusic()
    {
        _musicAudioSource.Pause();
    }

    AudioClip GetMusinAudioClip(MusicType musicType)
    {
        // Uses the enum member name as the key; the indexer throws KeyNotFoundException if no clip
        // has that name.
        return allAudioClip[musicType.ToString()];
    }

    AudioClip GetSoundAudioClip(SoundType soundType)
    {
        return allAudioClip[soundType.ToString()];
    }

    AudioClip GetSoundAudioClip(string soundType)
    {
        return allAudioClip[soundType];
    }

    public void PlayBackGroundMusic(MusicType musicType, bool loop = true)
    {
        // The call is skipped only when the same clip is already playing. A paused or stopped
        // source holding that clip falls through and Play is called again.
        if (_musicAudioSource.clip == GetMusinAudioClip(musicType) && _musicAudioSource.isPlaying)
        {
            return;
        }
        // Clears the mute that StopPlayGameingMusic leaves on the music source.
        _musicAudioSource.mute = false;

        _musicAudioSource.clip = GetMusinAudioClip(musicType);
        _musicAudioSource.Play();

        _musicAudioSource.loop = loop;
    }

    public void StopPlayGameingMusic()
    {
        // The music stays muted after this until PlayBackGroundMusic or ResumeVolume clears it.
        _musicAudioSource.mute = true;
        _musicAudioSource.Stop();
        _musicAudioSource.loop = false;
    }

    public void PlayEffect(SoundType soundType)
    {
        // The lookup runs before the volume check, so an unknown sound name throws even while
        // sound is off.
        AudioClip audioClip = GetSoundAudioClip(soundType);
        if(_soundAudioSource.volume == 0f)
        {
            return;
        }
        // Matching is by clip name. Example: two calls for the same SoundType inside one
        // half-second window play the clip only once.
        if(_currnetAC!=null&&audioClip!=null&& _currnetAC.name.Equals(audioClip.name))
        {
            return;
        }
        // PlayOneShot lets effects overlap on the one source; the volume scale passed here is the
        // source's own volume, which is 1 at this point.
        _soundAudioSource.PlayOneShot(audioClip, _soundAudioSource.volume);
        _currnetAC = audioClip;
    }

    public void PlayEffect(string soundType)
    {
        // Same as the SoundType overload, but keyed by a raw clip name.
        AudioClip audioClip = GetSoundAudioClip(soundType);
        if (_soundAudioSource.volume == 0f)
        {
            return;
        }

        if (_currnetAC != null &&audioClip!=null&& _currnetAC.name.Equals(audioClip.name))
        {
            return;
        }
        _soundAudioSource.PlayOneShot(audioClip, _soundAudioSource.volume);
        _currnetAC = audioClip;
    }
    /// <summary>
    /// Seconds since Update last cleared _currnetAC.
    /// </summary>
    float currentACTime;
    /// <summary>
    /// Last effect played, used to drop repeats until Update clears it.
    /// </summary>
    AudioClip _currnetAC = null;


    //设置音乐和音效的音量
    public void SetMusicAndSoundVolume()
    {
        // The getters only read the cached fields, so these flags reflect the last
        // MusicVolume/SoundVolume run, not a fresh ArchiveData read.
        isMusicMute = !isMusicVolumeOn;
        isSoundMute = !isSoundVolumeOn;
    }

    public void ReduceVolume()
    {
        // Mutes both sources without stopping them; ResumeVolume undoes this.
        _musicAudioSource.mute = true;
        _soundAudioSource.mute = true;
    }

    public void RefusedVolume()
    {
        // Same effect as ReduceVolume: both sources are muted until ResumeVolume.
        _musicAudioSource.mute = true;
        _soundAudioSource.mute = true;
    }

    public void ResumeVolume()
    {
        _musicAudioSource.mute = false;
        _soundAudioSource.mute = false;
    }

    void Update()
    {
        // The window is fixed and does not start at each play. An effect played 0.4 s into a
        // window can repeat 0.1 s later.
        currentACTime += Time.deltaTime;
        if (currentACTime >= 0.5f)
        {
            _currnetAC = null;
            currentACTime = 0;
        }
    }
}
