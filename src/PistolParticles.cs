/*
 * Exposes a public method that plays one serialized particle system.
 */
using UnityEngine;

public class PistolParticles : MonoBehaviour
{
    [SerializeField]
    ParticleSystem particle;

    public void PlayParticles()
    {
        particle.Play();
    }
}
