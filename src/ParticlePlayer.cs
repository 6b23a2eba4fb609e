using UnityEngine;

/// <summary>
/// Plays particle effects: all of its children, or the child effect of a given name.
/// </summary>
public class ParticlePlayer : MonoBehaviour
{
	/// <summary>
	/// Moves the player onto the given transform.
	/// </summary>
	public void SetParent(Transform parent)
	{
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
	}

	public void Play()
	{
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
		{
			particle.Play();
		}
	}

	/// <summary>
	/// Plays the child effect of the given name; without such a child nothing plays.
	/// </summary>
	public void Play(string effectName)
	{
		Transform effect = transform.Find(effectName);
		if (effect != null)
		{
			foreach (ParticleSystem particle in effect.GetComponentsInChildren<ParticleSystem>())
			{
				particle.Play();
			}
		}
	}

	public void Stop()
	{
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
		{
			particle.Stop();
		}
	}
}
