// Stand-in for the Unity engine (UnityEngine): AnimationEvent, a method called by name when a clip's time passes it.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; } = string.Empty;
	}
}
