// Stand-in for the Unity engine (UnityEngine): SendMessageOptions and Space, small enums of the core API.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum Space
	{
		World = 0,
		Self = 1
	}
}
