// Stand-in for the Unity engine (UnityEngine): Projector, a component that can be switched on and off; nothing is drawn.
namespace UnityEngine
{
	public class Projector : Behaviour
	{
	}
}
