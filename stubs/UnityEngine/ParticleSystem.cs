// Stand-in for the Unity engine (UnityEngine): ParticleSystem, playing or stopped; no particles are made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool enginePlaying;

		public bool isPlaying
		{
			get { return enginePlaying; }
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Affected(withChildren))
			{
				system.enginePlaying = true;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem system in Affected(withChildren))
			{
				system.enginePlaying = false;
			}
		}

		ParticleSystem[] Affected(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}
}
