/*
 * Keeps a pool of AudioSource components on its own GameObject and plays clips through them, with
 * volume scaled by the player's music or sound-effect setting from SaveScore. Each clip gets one
 * shared source, created on first use and stored in a dictionary. Extra sources go in a list and
 * let the same clip overlap itself. Every clip-based PlaySound overload first asks
 * GetSoundSourceAccordingToBehavior for a source, then lets SetSoundSourceAccordingToBehavior
 * decide whether to restart it, start it, only retune it, or leave it alone. Update runs every
 * frame and keeps either the game song or the menu song playing, stopping the other one.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : Singleton<AudioManager> {
    
    [SerializeField]
    AudioClip popSound;
    [SerializeField]
    AudioClip crashSound;
    [SerializeField]
    AudioClip clickSound;
    [SerializeField]
    AudioClip buySound;
    [SerializeField]
    AudioClip starSound;
    [SerializeField]
    AudioClip menuSong;
    [SerializeField]
    AudioClip gameSong;
    
    /// <summary>
    /// The one shared source per clip, keyed by the clip itself. Entries are added by MakeSound and
    /// are never removed here.
    /// </summary>
    Dictionary<AudioClip, AudioInfo> uniqueAudioSources = new Dictionary<AudioClip, AudioInfo>();
    /// <summary>
    /// Extra sources for overlapping copies of a clip. They are never removed; GetOrMakeSound
    /// reuses idle ones, pointing them at whatever clip it needs.
    /// </summary>
    List<AudioInfo> myBackupAudioSources = new List<AudioInfo>();
    
    /// <summary>
    /// Returns the live dictionary, so callers see and can change the same entries this class uses.
    /// </summary>
    public Dictionary<AudioClip, AudioInfo> UniqueAudioSources { get { return uniqueAudioSources; } }
    
    public void Initialize() { }
    
    /// <summary>
    /// Returns the clip's shared source, creating it through MakeSound with unique set on first
    /// request. It does not check whether that source is already playing.
    /// </summary>
    public AudioSource GetUniqueSound(AudioClip theAudioClip, TypeOfSound typeOfSound) {
        AudioSource _source = null;
        if (uniqueAudioSources.ContainsKey(theAudioClip)) {
            _source = uniqueAudioSources[theAudioClip].MyAudioSource;
        } else {
            _source = MakeSound(theAudioClip, typeOfSound, true);
        }
        return _source;
    }
    
    /// <summary>
    /// With unique set, the call is idempotent per clip: the first call adds a component and
    /// registers it, and later calls return the registered source. Without unique, every call adds
    /// a new AudioSource component to this GameObject and appends it to the backup list. New
    /// sources have playOnAwake off, so they stay silent until PlaySound.
    /// </summary>
    public AudioSource MakeSound(AudioClip theAudioClip, TypeOfSound typeOfSound, bool unique) {
        AudioInfo _info = null;
        if (unique) {
            if (!uniqueAudioSources.ContainsKey(theAudioClip)) {
                AudioSource _source = gameObject.AddComponent<AudioSource>();
                _source.playOnAwake = false;
                _source.clip = theAudioClip;
                _info = new AudioInfo(_source, typeOfSound);
                uniqueAudioSources.Add(theAudioClip, _info);
            } else {
                _info = UniqueAudioSources[theAudioClip];
            }
        } else {
            AudioSource _source = gameObject.AddComponent<AudioSource>();
            _source.playOnAwake = false;
            _source.clip = theAudioClip;
            _info = new AudioInfo(_source, typeOfSound);
            myBackupAudioSources.Add(_info);
        }
        if (_info != null) {
            return _info.MyAudioSource;
        }
        return null;
    }
    
    /// <summary>
    /// Writes pitch and volume directly, without the SaveScore volume multiplier that
    /// SwitchVolumeAndPitch applies.
    /// </summary>
    public AudioSource MakeSound(AudioClip theAudioClip, TypeOfSound typeOfSound, bool unique,
                                 float _pitch, float _volume) {
        AudioSource _source = MakeSound(theAudioClip, typeOfSound, unique);
        _source.pitch = _pitch;
        _source.volume = _volume;
        return _source;
    }
    
    /// <summary>
    /// If the clip's shared source is idle, it is returned as-is. Otherwise the backup list is
    /// scanned. The loop does not stop at the first match, so the last idle backup wins and its
    /// clip is switched. For example, with backups [busy, idle A, idle B], B is returned. A reused
    /// backup keeps the TypeOfSound it was created with. If no backup is idle, a new one is made.
    /// </summary>
    public AudioSource GetOrMakeSound(AudioClip theAudioClip, TypeOfSound typeOfSound) {
        AudioSource returnValue = GetUniqueSound(theAudioClip, typeOfSound);
        if (returnValue.isPlaying) {
            returnValue = null;
            foreach (AudioInfo _info in myBackupAudioSources) {
                if (_info != null && _info.MyAudioSource != null) {
                    if (!_info.MyAudioSource.isPlaying) {
                        _info.MyAudioSource.clip = theAudioClip;
                        returnValue = _info.MyAudioSource;
                    }
                }
            }
            if (returnValue == null) {
                returnValue = MakeSound(theAudioClip, typeOfSound, false);;
            }
        }
        return returnValue;
    }
    
    /// <summary>
    /// Lookup only; it never creates a source. The shared source is checked first, then the last
    /// backup whose clip matches. It returns null when neither exists.
    /// </summary>
    public AudioSource GetSound(AudioClip theAudioClip) {
        AudioSource returnValue = null;
        if (uniqueAudioSources.ContainsKey(theAudioClip)) {
            returnValue = uniqueAudioSources[theAudioClip].MyAudioSource;
        } else {
            foreach (AudioInfo _info in myBackupAudioSources) {
                if (_info != null && _info.MyAudioSource != null) {
                    if (_info.MyAudioSource.clip == theAudioClip) {
                        returnValue = _info.MyAudioSource;
                    }
                }
            }
        }
        return returnValue;
    }
    
    /// <summary>
    /// Sets each source to the raw setting value for its type. Any per-call scale, such as the 0.25
    /// music level in Update, is therefore replaced until the next SwitchVolumeAndPitch call.
    /// Sources of type None are left unchanged.
    /// </summary>
    public void AdjustVolumeSources() {
        foreach (KeyValuePair<AudioClip, AudioInfo> _entry in UniqueAudioSources) {
            switch (_entry.Value.MyTypeOfSound) {
                case TypeOfSound.Music:
                    _entry.Value.MyAudioSource.volume = Singleton<SaveScore>.Instance.MusicVolume;
                    break;
                case TypeOfSound.SoundEffect:
                    _entry.Value.MyAudioSource.volume = Singleton<SaveScore>.Instance.SoundEffectsVolume;
                    break;
            }
        }
        foreach (AudioInfo _info in myBackupAudioSources) {
            switch (_info.MyTypeOfSound) {
                case TypeOfSound.Music:
                    _info.MyAudioSource.volume = Singleton<SaveScore>.Instance.MusicVolume;
                    break;
                case TypeOfSound.SoundEffect:
                    _info.MyAudioSource.volume = Singleton<SaveScore>.Instance.SoundEffectsVolume;
                    break;
            }
        }
    }
    
    /// <summary>
    /// Maps a behaviour to a source. Every behaviour except Make_Duplicate_Sound returns the clip's
    /// shared source. Any other value returns null.
    /// </summary>
    AudioSource GetSoundSourceAccordingToBehavior(AudioClip theAudioClip, TypeOfSound typeOfSound,
                                                     SoundBehavior theBehavior) {
        AudioSource returnValue = null;
        switch (theBehavior) {
            // This, Setup and Interrupt use the single shared source; they differ only in how
            // SetSoundSourceAccordingToBehavior treats it while it is already playing.
            case SoundBehavior.Ignore_If_Same_Sound_Is_Playing:
                returnValue = GetUniqueSound(theAudioClip, typeOfSound);
                break;
            case SoundBehavior.Setup_Dont_Play_Sound:
            case SoundBehavior.Interrupt_Same_Sound:
                returnValue = GetUniqueSound(theAudioClip, typeOfSound);
                break;
            case SoundBehavior.Make_Duplicate_Sound:
                returnValue = GetOrMakeSound(theAudioClip, typeOfSound);
                break;
        }
        return returnValue;
    }
    
    /// <summary>
    /// Setup_Dont_Play_Sound has no case here, so its source is created but neither played nor
    /// retuned. Interrupt stops the source first, so the clip restarts from the beginning. For
    /// Duplicate, the source came from GetOrMakeSound and is usually idle.
    /// </summary>
    public void SetSoundSourceAccordingToBehavior(AudioSource theAudioSource, TypeOfSound typeOfSound,
                                                     SoundBehavior theBehavior, float _pitch, float _volume) {
        switch (theBehavior) {
            case SoundBehavior.Ignore_If_Same_Sound_Is_Playing:
                if (!theAudioSource.isPlaying) {
                    PlaySound(theAudioSource, typeOfSound, _pitch, _volume);
                } else {
                    SwitchVolumeAndPitch(theAudioSource, typeOfSound, _pitch, _volume);
                }
                break;
            case SoundBehavior.Interrupt_Same_Sound:
                theAudioSource.Stop();
                PlaySound(theAudioSource, typeOfSound, _pitch, _volume);
                break;
            case SoundBehavior.Make_Duplicate_Sound:
                PlaySound(theAudioSource, typeOfSound, _pitch, _volume);
                break;
        }
    }
    
    /// <summary>
    /// The requested volume is scaled by the player's setting for the type. For example, 0.25 for
    /// Music with MusicVolume 0.8 gives 0.2. TypeOfSound.None is left unscaled. A null source is
    /// ignored, and each property is written only when it differs.
    /// </summary>
    public void SwitchVolumeAndPitch(AudioSource theAudioSource, TypeOfSound typeOfSound,
                                     float _pitch, float _volume) {
        if (theAudioSource != null) {
            switch (typeOfSound) {
                case TypeOfSound.Music:
                    _volume *= Singleton<SaveScore>.Instance.MusicVolume;
                    break;
                case TypeOfSound.SoundEffect:
                    _volume *= Singleton<SaveScore>.Instance.SoundEffectsVolume;
                    break;
            }
            if (theAudioSource.volume != _volume) {
                theAudioSource.volume = _volume;
            }
            if (theAudioSource.pitch != _pitch) {
                theAudioSource.pitch = _pitch;
            }
        }
    }
    
    /// <summary>
    /// Applies volume and pitch before Play, so the sound starts at the new levels.
    /// </summary>
    public void PlaySound(AudioSource theAudioSource, TypeOfSound typeOfSound,
                          float _pitch, float _volume) {
        SwitchVolumeAndPitch(theAudioSource, typeOfSound, _pitch, _volume);
        theAudioSource.Play();
    }
    
    /// <summary>
    /// A null clip returns before any source is looked up or created.
    /// </summary>
    public void PlaySound(AudioClip theAudioClip, TypeOfSound typeOfSound,
                          SoundBehavior theBehavior, float _pitch, float _volume) {
        if (theAudioClip == null) return;
        AudioSource _source = GetSoundSourceAccordingToBehavior(theAudioClip, typeOfSound, theBehavior);
        SetSoundSourceAccordingToBehavior(_source, typeOfSound, theBehavior, _pitch, _volume);
    }
    
    /// <summary>
    /// Uses the source's current pitch and volume as the requested values. These still go through
    /// SwitchVolumeAndPitch and its setting multiplier.
    /// </summary>
    public void PlaySound(AudioClip theAudioClip, TypeOfSound typeOfSound, SoundBehavior theBehavior) {
        if (theAudioClip == null) return;
        AudioSource _source = GetSoundSourceAccordingToBehavior(theAudioClip, typeOfSound, theBehavior);
        SetSoundSourceAccordingToBehavior(_source, typeOfSound, theBehavior, _source.pitch, _source.volume);
    }
    
    /// <summary>
    /// Same as the previous overload, but only pitch is replaced; the requested volume is the
    /// source's current one.
    /// </summary>
    public void PlaySoundChangePitch(AudioClip theAudioClip, TypeOfSound typeOfSound,
                                     SoundBehavior theBehavior, float _pitch) {
        if (theAudioClip == null) return;
        AudioSource _source = GetSoundSourceAccordingToBehavior(theAudioClip, typeOfSound, theBehavior);
        SetSoundSourceAccordingToBehavior(_source, typeOfSound, theBehavior, _pitch, _source.volume);
    }
    
    /// <summary>
    /// Only volume is replaced; the requested pitch is the source's current one.
    /// </summary>
    public void PlaySoundChangeVolume(AudioClip theAudioClip, TypeOfSound typeOfSound,
                                     SoundBehavior theBehavior, float _volume) {
        if (theAudioClip == null) return;
        AudioSource _source = GetSoundSourceAccordingToBehavior(theAudioClip, typeOfSound, theBehavior);
        SetSoundSourceAccordingToBehavior(_source, typeOfSound, theBehavior, _source.pitch, _volume);
    }
    
    /// <summary>
    /// Fixed pitch and volume, and a repeat restarts the pop instead of layering it.
    /// </summary>
    public void PlayPopSound() {
        float _pitch = 1f;
        float _volume = 1f;
        PlaySound(popSound, TypeOfSound.SoundEffect, SoundBehavior.Interrupt_Same_Sound,
                  _pitch, _volume);
    }
    
    /// <summary>
    /// Random.Range with floats includes both ends, so the pitch lies in 0.9 to 1.1. Duplicate lets
    /// rapid clicks overlap.
    /// </summary>
    public void PlayClickSound() {
        float _pitch = Random.Range(0.9f, 1.1f);
        float _volume = Random.Range(0.9f, 1f);
        PlaySound(clickSound, TypeOfSound.SoundEffect, SoundBehavior.Make_Duplicate_Sound,
                  _pitch, _volume);
    }
    
    public void PlayBuySound() {
        float _pitch = Random.Range(0.98f, 1.02f);
        float _volume = Random.Range(0.9f, 1f);
        PlaySound(buySound, TypeOfSound.SoundEffect, SoundBehavior.Make_Duplicate_Sound,
                          _pitch, _volume);
    }
    
    /// <summary>
    /// Interrupt means a new star sound cuts off the one still playing.
    /// </summary>
    public void PlayStarSound() {
        float _pitch = Random.Range(0.98f, 1.02f);
        float _volume = Random.Range(0.9f, 1f);
        PlaySound(starSound, TypeOfSound.SoundEffect, SoundBehavior.Interrupt_Same_Sound,
                          _pitch, _volume);
    }
    
    /// <summary>
    /// While a crash is still playing, a new crash only retunes it, to the new random pitch and
    /// volume, rather than starting again.
    /// </summary>
    public void PlayCrashSound() {
        float _pitch = Random.Range(0.95f, 1.05f);
        float _volume = Random.Range(0.6f, 0.7f);
        PlaySound(crashSound, TypeOfSound.SoundEffect, SoundBehavior.Ignore_If_Same_Sound_Is_Playing,
                          _pitch, _volume);
    }
    
    /// <summary>
    /// Runs every frame. Ignore_If_Same_Sound_Is_Playing starts the song only when it is silent.
    /// Otherwise it re-applies the scaled volume each frame, which makes changes to the music
    /// setting audible at once. The inequality check keeps a single clip used for both states from
    /// being stopped right after being kept playing. GetSound never creates a source, so stopping a
    /// song that never played does nothing.
    /// </summary>
    void Update() {
        if (UtilityFunctions.IsInGame()) {
            PlaySoundChangeVolume(gameSong, TypeOfSound.Music, SoundBehavior.Ignore_If_Same_Sound_Is_Playing,
                                  0.25f);
            if (menuSong != gameSong && menuSong != null) {
                AudioSource _source = GetSound(menuSong);
                if (_source != null) {
                    _source.Stop();
                }
            }
        } else {
            PlaySoundChangeVolume(menuSong, TypeOfSound.Music, SoundBehavior.Ignore_If_Same_Sound_Is_Playing,
                                  0.75f);
            if (menuSong != gameSong && gameSong != null) {
                AudioSource _source = GetSound(gameSong);
                if (_source != null) {
                    _source.Stop();
                }
            }
        }
    }
    
    /// <summary>
    /// Selects which SaveScore volume multiplies a sound; None gets no multiplier.
    /// </summary>
    public enum TypeOfSound {
        None,
        SoundEffect,
        Music
    }
    
    /// <summary>
    /// Handled by GetSoundSourceAccordingToBehavior and SetSoundSourceAccordingToBehavior;
    /// Setup_Dont_Play_Sound only prepares the shared source.
    /// </summary>
    public enum SoundBehavior {
        Setup_Dont_Play_Sound,
        Interrupt_Same_Sound,
        Ignore_If_Same_Sound_Is_Playing,
        Make_Duplicate_Sound,
    }
    
    /// <summary>
    /// Pairs a source with the volume category AdjustVolumeSources uses for it. Both values are
    /// fixed at construction.
    /// </summary>
    public class AudioInfo {
        
        public AudioSource MyAudioSource { get; private set; }
        public TypeOfSound MyTypeOfSound { get; private set; }
        
        public AudioInfo(AudioSource theAudioSource, TypeOfSound typeOfSound) {
            MyAudioSource = theAudioSource;
            MyTypeOfSound = typeOfSound;
        }
    }
}
