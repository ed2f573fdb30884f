/*
 * Settings for one named sound: source, type, clips, looping, volume from 0 to 1 and pitch from -3
 * to 3.
 */
using UnityEngine;
[System.Serializable]
public struct Sound
{
    public SOUND name;

    public AudioSource source;

    public SOUND_TYPE type;

    public AudioClip[] clips;

    public bool Loop;

    [Range(0f, 1f)]
    public float volume;

    [Range(-3f, 3f)]
    public float Pitch;

  
}
