/*
 * Holds the sound table and plays entries by SOUND name, either on the entry's own AudioSource or
 * on one passed in. ResotreSoundSettings loads the music and effect flags from PlayerPrefs and
 * mutes each entry's source by its type. The static properties change only the flags. Each play
 * picks a random clip from the entry. Ambient animal sounds on the map scene reschedule themselves
 * with Invoke at random intervals and stop once another scene is current.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{

    public bool musicOn = false;
    public bool soundOn = false;

    [System.NonSerialized]
    public List<FACTORY_TYPE> Factory = null;

    public List<Sound> Sounds;

    public static bool MusicOn
    {
        get
        {
            return Instance.musicOn;
        }
        set
        {
            Instance.musicOn = value;
        }
    }

    public static bool SoundOn
    {
        get
        {
            return Instance.soundOn;
        }
        set
        {
            Instance.soundOn = value;
        }
    }


    void Awake()
    {
        Factory = new List<FACTORY_TYPE>();
     
        ResotreSoundSettings();
    }

    public void ResotreSoundSettings()
    {
        // A missing key reads as 1, so music and effects are on until a 0 is saved.
        musicOn = (PlayerPrefs.GetInt("musicOn", 1) == 1) ? true : false;
        soundOn = (PlayerPrefs.GetInt("soundOn", 1) == 1) ? true : false;
        
        // Entries whose type is neither MUSIC nor SFX keep their mute setting.
        for (int i = 0; i < Instance.Sounds.Count; i++)
        {
            Sound s = Instance.Sounds[i];
            if (s.type == SOUND_TYPE.MUSIC)
            {
                s.source.mute = !musicOn;
            }
            else if (s.type == SOUND_TYPE.SFX)
            {
                s.source.mute = !soundOn;
            }
        }
    }

    public static void Play(SOUND name, float pitch)
    {
        // Every entry with a matching name is played, not just the first. The pitch argument
        // replaces the entry's own Pitch.
        for (int i = 0; i < Instance.Sounds.Count; i++)
        {
            Sound s = Instance.Sounds[i];
            if (s.name == name)
            {
                // The int overload of Random.Range excludes its upper bound, so the index runs
                // from 0 to Length-1. An entry therefore needs at least one clip.
                s.source.clip = s.clips[UnityEngine.Random.Range(0, (s.clips.Length))];
                s.source.loop = s.Loop;
                s.source.volume = s.volume;
                s.source.pitch = pitch;
                s.source.Play();
            }
        }
    }
    /// <summary>
    /// Same as the pitch overload but uses the entry's own Pitch. Mute stays as
    /// ResotreSoundSettings set it.
    /// </summary>
    public static void Play(SOUND name)
    {
        for (int i = 0; i < Instance.Sounds.Count; i++)
        {
            Sound s = Instance.Sounds[i];
            if (s.name == name)
            {
                s.source.clip = s.clips[UnityEngine.Random.Range(0, (s.clips.Length))];
                s.source.loop = s.Loop;
                s.source.volume = s.volume;
                s.source.pitch = s.Pitch;
                s.source.Play();
            }
        }
    }
    /// <summary>
    /// Plays on the caller's source, muted from the effects flag whatever the entry's type. Stops
    /// at the first matching entry.
    /// </summary>
    public static void Play(SOUND name, AudioSource source)
    {
        for (int i = 0; i < Instance.Sounds.Count; i++)
        {
            Sound s = Instance.Sounds[i];

            if (s.name == name)
            {
                source.clip = s.clips[UnityEngine.Random.Range(0, (s.clips.Length))];
                source.loop = s.Loop;
                source.volume = s.volume;
                source.pitch = s.Pitch;
                source.mute = !Instance.soundOn;
                source.Play();
                break;
            }
        }
    }

    /// <summary>
    /// Stops every entry with that name; a source passed to the three-argument Play is not
    /// affected.
    /// </summary>
    public static void Stop(SOUND name)
    {
        for (int i = 0; i < Instance.Sounds.Count; i++)
        {
            Sound s = Instance.Sounds[i];
            if (s.name == name)
            {
                s.source.Stop();
            }
        }
    }

    /// <summary>
    /// Returns the first matching entry's source, or null when no entry has that name.
    /// </summary>
    public AudioSource GetAudioSource(SOUND type)
    {

        for (int i = 0; i < Instance.Sounds.Count; i++)
        {
            Sound s = Instance.Sounds[i];
            if (s.name == type)
            {
                return s.source;
            }
        }
        return null;
    }

    /// <summary>
    /// Plays one sound per tap; any other factory type does nothing.
    /// </summary>
    public static void AnimalSoundOnClick(FACTORY_TYPE factoryType)
    {
        switch (factoryType)
        {
            case FACTORY_TYPE.COWSHED:
                {
                    SoundManager.Play(SOUND.COW);
                    break;
                }
            case FACTORY_TYPE.HENCOOP:
                {
                    SoundManager.Play(SOUND.HEN);
                    break;
                }
            case FACTORY_TYPE.DOG_HOUSE:
                {
                    SoundManager.Play(SOUND.DOG_SOUND);
                    break;
                }
            case FACTORY_TYPE.CAT_HOUSE:
                {
                    SoundManager.Play(SOUND.CAT_SOUND);
                    break;
                }
        }
    }

    /// <summary>
    /// Starts repeating loops for cow, hen and supplier (horse); the dog and cat cases do nothing.
    /// Each call schedules another independent loop, so repeated calls for one type overlap.
    /// </summary>
    public static void AnimalSound(FACTORY_TYPE factoryType)
    {
        switch (factoryType)
        {
            case FACTORY_TYPE.COWSHED:
                {
                    SoundManager.Instance.CowSound();
                    break;
                }
            case FACTORY_TYPE.HENCOOP:
                {
                    SoundManager.Instance.HenSound();
                    break;
                }
            case FACTORY_TYPE.SUPPLIER:
                {
                    SoundManager.Instance.HorseSound();
                    break;
                }
            case FACTORY_TYPE.DOG_HOUSE:
                {
                    break;
                }
            case FACTORY_TYPE.CAT_HOUSE:
                {
                    break;
                }
        }
    }

    void CowSound()
    {
        // Plays, then reschedules itself 15 to 24 whole seconds later while the map scene is
        // current. In any other scene the chain ends until it is started again.
        string currSceneName = Util.getCurrentSceneName();
        if (currSceneName.Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            SoundManager.Play(SOUND.COW);
            Invoke("CowSound", UnityEngine.Random.Range(15, 25));
        }
    }
    void HenSound()
    {
        string currSceneName = Util.getCurrentSceneName();
        if (currSceneName.Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            SoundManager.Play(SOUND.HEN);
            Invoke("HenSound", UnityEngine.Random.Range(10, 30));
        }
    }
    /// <summary>
    /// Plays the horse sound once without rescheduling; the bool argument is not read.
    /// </summary>
    public void HorseSound(bool doNotRepeat)
    {
        string currSceneName = Util.getCurrentSceneName();
        if (currSceneName.Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            SoundManager.Play(SOUND.HORSE);
        }
    }
    public void HorseSound()
    {
        string currSceneName = Util.getCurrentSceneName();
        if (currSceneName.Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            SoundManager.Play(SOUND.HORSE);
            Invoke("HorseSound", UnityEngine.Random.Range(60, 90));
        }
    }
    public void DogSound()
    {
        string currSceneName = Util.getCurrentSceneName();
        if (currSceneName.Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            SoundManager.Play(SOUND.DOG_SOUND);
            Invoke("DogSound", UnityEngine.Random.Range(60, 90));
        }
    }
    public void CatSound()
    {
        string currSceneName = Util.getCurrentSceneName();
        if (currSceneName.Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            SoundManager.Play(SOUND.CAT_SOUND);
            Invoke("CatSound", UnityEngine.Random.Range(60, 90));
        }
    }


    /// <summary>
    /// True if any entry with that name is currently playing.
    /// </summary>
    public static bool isplaying(SOUND name)
    {
        for (int i = 0; i < Instance.Sounds.Count; i++)
        {
            Sound s = Instance.Sounds[i];
            if (s.name == name)
            {
                if (s.source.isPlaying == true)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Stops every entry's own source; sources passed to the three-argument Play are not touched.
    /// </summary>
    public static void StopAllSound()
    {
        for (int i = 0; i < Instance.Sounds.Count; i++)
        {
            Instance.Sounds[i].source.Stop();
        }
    }
}
