/*
 * Plays sound effects and switches between menu and in-game music as a single instance that
 * persists across scene loads. Effects go through a pool of AudioSource components added to this
 * object on demand and capped at audioCount. Music uses two dedicated sources, with only one
 * playing at a time. The mute flags come from saved settings in Start and are changed through
 * SetSoundAudio and SetMusic.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public List<ClipInfor> listClip;
    List<AudioSource> listAudio;
    bool isMute = false;
    bool isMusicMute = false;
    public int audioCount;
    [SerializeField] AudioSource musicAudio;
    [SerializeField] AudioSource ingameAudio;

    private void Awake()
    {
        // Any later copy destroys itself, so the static instance stays the first one.
        if(instance != null)
        {
            Destroy( gameObject );
        }
        else
        {
            instance = this;
            DontDestroyOnLoad( gameObject );
        }
        listAudio = new List<AudioSource>();
    }

    private void Start()
    {
        SetSoundAudio( GameManager.ins.GetSound() );
        SetMusic( GameManager.ins.GetMusicVolume() );
    }

    public void PlayAudio( AudioType audioType )
    {
        if ( isMute )
        {
            return;
        }
        var aus = GetAudioSource();
        if ( aus != null )
        {
            // Every SoundFx entry with the requested type plays, so duplicate entries layer on one
            // source.
            foreach ( var x in listClip )
            {
                if ( x.soundType == SoundType.SoundFx && x.type == audioType )
                {
                    aus.volume = x.volume;
                    aus.PlayOneShot( x.clip );
                }
            }
        }
    }

    public void PlayMusic()
    {
        if ( isMusicMute )
        {
            if ( musicAudio.isPlaying )
            {
                musicAudio.Stop();
            }
            if ( ingameAudio.isPlaying )
            {
                ingameAudio.Stop();
            }
            return;
        }
        if ( ingameAudio.isPlaying )
        {
            ingameAudio.Stop();
        }
        musicAudio.Play();
    }

    public void PlayMusicIngame()
    {
        if ( isMusicMute )
        {
            if ( musicAudio.isPlaying )
            {
                musicAudio.Stop();
            }
            if ( ingameAudio.isPlaying )
            {
                ingameAudio.Stop();
            }
            return;
        }
        if ( musicAudio.isPlaying )
        {
            musicAudio.Stop();
        }
        ingameAudio.Play();
    }

    AudioSource GetAudioSource()
    {
        foreach ( var x in listAudio )
        {
            if ( !x.isPlaying )
            {
                return x;
            }
        }
        // The pool grows only while below audioCount; when every source is busy at the cap, null
        // is returned and the sound is dropped.
        if ( listAudio.Count < audioCount )
        {
            AudioSource aus = gameObject.AddComponent<AudioSource>();
            listAudio.Add( aus );
            return aus;
        }
        return null;
    }

    /// <summary>
    /// 1 enables music and any other value mutes it. Both paths call PlayMusic, which stops both
    /// tracks when muted and otherwise switches to the menu track.
    /// </summary>
    public void SetMusic(int sound)
    {
        if ( sound == 1 )
        {
            isMusicMute = false;
            PlayMusic();
        }
        else
        {
            isMusicMute = true;
            PlayMusic();
        }
    }

    public void SetSoundAudio(int sound)
    {
        if ( sound == 1 )
        {
            isMute = false;
        }
        else
        {
            isMute = true;
        }
    }

    public void PlayBtnClick()
    {
        PlayAudio( AudioType.BtnClick );
    }

    /// <summary>
    /// Stops pooled effects only; the music sources keep playing.
    /// </summary>
    public void StopAudio()
    {
        for ( int i = 0; i < listAudio.Count; i++ )
        {
            listAudio[i].Stop();
        }
    }
}
