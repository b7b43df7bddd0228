/*
 * Fires the snowman's effects: Charge plays the charge particles, Discharge plays the shoot
 * particles, and Melt shows the puddle and starts its animation.
 */
using mercApp.core;
using UnityEngine;

public class SnowmanAnimationController : MonoBehaviour
{
    public ParticleSystem[] chargeParticles;
    public ParticleSystem[] shootParticles;
    public Animation puddle;

    private void Charge()
    {
        foreach (var particle in chargeParticles)
        {
            particle.Play();
        }
    }

    private void Discharge()
    {
        foreach (var particle in shootParticles)
        {
            particle.Play();
        }
    }

    private void Melt()
    {
        puddle.SetActive(true);
        puddle.Play();
    }
}
