// Stand-in for the Unity engine (UnityEngine): AnimationCurve, held in a field only.

namespace UnityEngine
{
	[System.Serializable]
	public class AnimationCurve
	{
	}
}
