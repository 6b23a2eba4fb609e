// Stand-in for the Unity engine (UnityEngine): the values a coroutine yields to wait (YieldInstruction, WaitForSeconds, WaitForEndOfFrame).
namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float engineSeconds;

		public WaitForSeconds(float seconds)
		{
			engineSeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
