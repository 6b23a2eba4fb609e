using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// One sound a SoundPlayer can play by name.
	/// </summary>
	[System.Serializable]
	public class SoundInfo
	{
		public string name;
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
	}
}
