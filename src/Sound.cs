/*
 * Serializable, Inspector-editable settings for one named audio clip; Range limits the volume
 * slider to 0–1 and pitch to 0.1–3.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;
    [Range(.1f, 3f)]
    public float pitch;

    public bool loop;
    public float spacialBlend;

    public float maxDistance;
    public float minDistance;

    [HideInInspector]
    public AudioSource source;
}
