/*
 * Keeps the particle system running at real-time speed when timeScale is not 1 by simulating the
 * unscaled-minus-scaled gap each frame; at timeScale 0.5 a 0.02 s frame adds 0.01 s.
 */
using UnityEngine;

public class ScaleFreeParticle : MonoBehaviour
{
    ParticleSystem particle;
    
    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

	void Update ()
    {
        if (Time.timeScale != 1)
        {
            float diff = Time.deltaTime;
            float diff2 = Time.unscaledDeltaTime;

            float deltaTime = diff2 - diff;
            particle.Simulate(deltaTime, true, false);
        }
    }
}
