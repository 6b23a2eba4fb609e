// Stand-in for the Unity engine (UnityEngine): MeshRenderer, a renderer of a mesh; nothing is drawn.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
