/*
 * Serializable pairing of an audio clip with its sound type, audio type and a volume from 0 to 1.
 */
using UnityEngine;


[System.Serializable]
public class ClipInfor
{
    public SoundType soundType;
    public AudioType type;
    public AudioClip clip;
    [Range(0,1)]
    public float volume;
}
