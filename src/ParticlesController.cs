/*
 * A lazily found scene singleton whose methods each start one of four ParticleSystems set in the
 * Inspector. Cornering picks the left or right system by its flag.
 */
using UnityEngine;

/// <summary>
/// Plays the car's particle effects.
/// </summary>
public class ParticlesController : MonoBehaviour
{
    private static ParticlesController _instance;

    public static ParticlesController Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<ParticlesController>();
            return _instance;
        }
    }

    public ParticleSystem carAccelerationParticles;
    public ParticleSystem exhaustAccelerationParticles;
    public ParticleSystem leftCorneringParticles;
    public ParticleSystem rightCorneringParticles;

    public void PlayCarAccelerationParticles()
    {
        carAccelerationParticles.Play();
    }

    public void PlayExhaustAccelerationParticles()
    {
        exhaustAccelerationParticles.Play();
    }

    public void PlayCarCorneringParticles(bool left)
    {
        // Any false value plays the right-side system, and this method never plays both.
        if (left)
            leftCorneringParticles.Play();
        else
            rightCorneringParticles.Play();
    }
}
