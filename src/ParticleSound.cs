/*
 * Plays sounds for particle events. Each fixed step it compares the live particle count with the
 * count from the last step, playing the birth sound when it rises and the death sound when it
 * falls. When the count is unchanged, it checks each particle's remaining-life ratio against the
 * birth and death thresholds.
 */
using UnityEngine;

public class ParticleSound : MonoBehaviour
{
	public ParticleSystem particleSystem;

	public AudioClip birthSound;
	public AudioClip collisionSound;
	public AudioClip deathSound;

	public float birthThreshold = 0.9f;
	public float deathThreshold = 0.1f;

	ParticleSystem.Particle[] particles;
	int previousCount;

	void FixedUpdate()
	{
		// Skips while time is stopped and leaves previousCount as it was.
		if(Time.timeScale <= 0.0f)
			return;
		
		InitArray();
		int count = particleSystem.GetParticles(particles);
		int currentCount = particleSystem.particleCount;
		
		// if a new particle is born
		if(currentCount > previousCount)
		{
			if(birthSound)	birthSound.PlayOneShot();
		}
		// if a particle is destroyed
		else if(currentCount < previousCount)
		{
			if(deathSound)	deathSound.PlayOneShot();
		}
		// continuation
		else
		{
			for(int i = 0; i < count; ++i)
			{
				ParticleSystem.Particle p = particles[i];
				// life runs from 1 at birth to 0 at death; with startLifetime 2 s and a 0.02 s
				// step, step is 0.01, so birth fires at life 0.905 (0.895 next step is below 0.9)
				// and death fires at 0.095 (0.105 last step was above 0.1).
				float life = p.lifetime / p.startLifetime;
				float step = Time.fixedDeltaTime / p.startLifetime;
				if(life >= birthThreshold)
				{
					if(birthSound && life - step < birthThreshold)	birthSound.PlayOneShot();
				}
				else if(life <= deathThreshold)
				{
					if(deathSound && life + step > deathThreshold)	deathSound.PlayOneShot();
				}
			}
		}
		
		previousCount = currentCount;
	}

	void OnParticleCollision(GameObject other)
	{
		if(collisionSound)
			collisionSound.PlayOneShot();
	}

	void InitArray()
	{
		// Grows the buffer to maxParticles so GetParticles can return every live particle.
		if(particles == null || particles.Length < particleSystem.maxParticles)
			particles = new ParticleSystem.Particle[particleSystem.maxParticles];
	}
}
