// Stand-in for the Unity engine (UnityEngine): Texture, the base of the textures (a size, no pixels).
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int engineWidth;
		internal int engineHeight;

		protected Texture()
		{
		}

		public int width
		{
			get { return engineWidth; }
		}

		public int height
		{
			get { return engineHeight; }
		}
	}
}
