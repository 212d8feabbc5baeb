using UnityEngine;

/// <summary>
/// A widget that draws the particle systems under it at its NGUI depth.
/// </summary>
public class UIParticleSystem : UIWidget
{
	bool m_useParticle = true;

	/// <summary>
	/// Plays the particles when set, stops them when cleared.
	/// </summary>
	public bool UseParticleEnable
	{
		get { return m_useParticle; }
		set
		{
			m_useParticle = value;
			foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
			{
				if (value)
				{
					particle.Play();
				}
				else
				{
					particle.Stop();
				}
			}
		}
	}
}
