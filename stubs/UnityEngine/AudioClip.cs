// Stand-in for the Unity engine (UnityEngine): AudioClip, a named sound of some length; it holds no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		float engineLength;

		AudioClip()
		{
		}

		public float length
		{
			get { return engineLength; }
		}

		/// <summary>As Unity: a clip of lengthSamples samples at frequency per second (the stream flag changes nothing here).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.engineLength = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}
}
