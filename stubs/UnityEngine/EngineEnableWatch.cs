// Stand-in for the Unity engine (UnityEngine): tells a media component (Animation, AudioSource) that it has just become active and enabled.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class EngineEnableWatch
	{
		// Kept outside the components, so a copy made by Instantiate starts unwatched.
		static readonly ConditionalWeakTable<Component, StrongBox<int>> lastFrames = new ConditionalWeakTable<Component, StrongBox<int>>();

		/// <summary>Called from EngineFrameUpdate: true when the component was not updated on the previous frame (its first frame, or it was inactive or disabled).</summary>
		internal static bool JustEnabled(Component component)
		{
			int frame = Time.frameCount;
			StrongBox<int> last = lastFrames.GetValue(component, c => new StrongBox<int>(int.MinValue));
			bool justEnabled = last.Value != frame - 1 && last.Value != frame;
			last.Value = frame;
			return justEnabled;
		}
	}
}
