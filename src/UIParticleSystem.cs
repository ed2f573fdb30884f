/*
 * A particle effect shown on the UI: Play starts the particle system it draws.
 */
using UnityEngine;

public class UIParticleSystem : MonoBehaviour
{
    public ParticleSystem particles;

    public void Play()
    {
        particles.Play();
    }
}
