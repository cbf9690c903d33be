/*
 * Each fixed step, sets each particle's selected axes to start plus translate scaled by the curve
 * at the particle's age fraction, then writes the particles back.
 */
using UnityEngine;

public class ParticleTranslator : MonoBehaviour
{
	public ParticleSystem particleSystem;

	public Vector3 start;
	public Vector3 translate;

	public bool x;
	public bool y;
	public bool z;

	public AnimationCurve curve;

	private ParticleSystem.Particle[] particles;
	
	void FixedUpdate()
	{
		InitArray();
		
		int count = particleSystem.GetParticles(particles);
		for(int i = 0; i < count; ++i)
		{
			ParticleSystem.Particle p = particles[i];
			
			// Particles with no remaining lifetime keep their position.
			if(p.lifetime > 0.0f)
			{
				float lifeRatio = p.lifetime / p.startLifetime;
				// ratio is 0 at birth and 1 at death: lifetime 0.5 of startLifetime 2 gives
				// lifeRatio 0.25 and ratio 0.75.
				float ratio = 1.0f - lifeRatio;
				
				p = TranslateParticle(p, ratio);
			}
			
			particles[i] = p;
		}

		particleSystem.SetParticles(particles, count);
	}
	
	void InitArray()
	{
		if(particles == null || particles.Length < particleSystem.maxParticles)
			particles = new ParticleSystem.Particle[particleSystem.maxParticles];
	}
	
	ParticleSystem.Particle TranslateParticle(ParticleSystem.Particle p, float ratio)
	{
		Vector3 position = p.position;
		
		float curved = curve.Evaluate(ratio);
		
		Vector3 translate = curved * this.translate;
		
		// Axes that are not selected keep the particle's own position.
		if(x)
		{
			position.x = start.x + translate.x;
		}
		
		if(y)
		{
			position.y = start.y + translate.y;
		}
		
		if(z)
		{
			position.z = start.z + translate.z;
		}
		
		p.position = position;
		
		return p;
	}
}
