/*
 * Plays groups of particle systems: each private method starts every system in one array, so the
 * charge, take-off and landing effects can be fired separately.
 */
using UnityEngine;

public class RabbitAnimatorController : MonoBehaviour
{
    public ParticleSystem[] chargeParticles;
    public ParticleSystem[] takeOffParticles;
    public ParticleSystem[] landingParticles;
    public GameObject imageFader;

    private void Charge()
    {
        foreach (var particle in chargeParticles)
        {
            particle.Play();
        }
    }

    private void TakeOff()
    {
        foreach (var particle in takeOffParticles)
        {
            particle.Play();
        }
    }

    private void Landing()
    {
        foreach (var particle in landingParticles)
        {
            particle.Play();
        }
    }
}
