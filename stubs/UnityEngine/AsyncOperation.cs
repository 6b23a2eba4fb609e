// Stand-in for the Unity engine (UnityEngine): AsyncOperation, a scene load that finishes on a later frame.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
