/*
 * Plays the AudioManager sound named "gunSound" plus a number, e.g. "gunSound2".
 */
using UnityEngine;

public class PistolSounds : MonoBehaviour
{
    public void PlayPistolSound(int i)
    {
        AudioManager.instance.Play("gunSound" + i);
    }
}
