/*
 * Advances the particle system by the unscaled frame time in each Update, including children and
 * without restarting. This keeps it playing while Time.timeScale is zero or slowed.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
    private ParticleSystem particleSystem;

    void Start()
    {
        this.particleSystem = this.GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (this.particleSystem != null)
        {
            this.particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
