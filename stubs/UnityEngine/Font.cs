// Stand-in for the Unity engine (UnityEngine): Font, an asset known by name only.
namespace UnityEngine
{
	public class Font : Object
	{
	}
}
