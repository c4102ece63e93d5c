/*
 * Gives each configured Sound its own AudioSource on this object in Awake, copying clip, volume,
 * pitch, loop, blend and distance settings, with Doppler off and linear rolloff. Other scripts
 * then start or stop those sources by name through the static instance.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public Sound[] sounds;

    public static AudioManager instance;

    private void Awake()
    {
        //lol als het niet bestaat
        if (instance == null)
        {
            // Only the first manager to wake becomes the shared instance, but later ones still
            // build their own sources below.
            instance = this;
        }

        //for all the sounds in the array
        foreach (Sound s in sounds)
        {
            //add this
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
            s.source.dopplerLevel = 0f;
            s.source.rolloffMode = AudioRolloffMode.Linear;
            s.source.spatialBlend = s.spacialBlend;
            s.source.maxDistance = s.maxDistance;
            s.source.minDistance = s.minDistance;
        }
    }

    public void Play (string name)
    {
        //find the sound from the array
        Sound s = Array.Find(sounds, sound => sound.name == name);
        // Array.Find returns the first Sound with a matching name, so with duplicate names only
        // the first is ever played or stopped. A miss logs a warning and does nothing.
        if (s == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return;
        }

        s.source.Play();   
    }

    public void Stop(string name)
    {
        //find the sound from the array
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return;
        }

        s.source.Stop();
    }
}
