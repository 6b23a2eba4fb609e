// Stand-in for the Unity engine (UnityEngine): TextMesh, a 3D text holder; nothing is drawn.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		string engineText = string.Empty;
		Font engineFont;
		int engineFontSize;

		public string text
		{
			get { return engineText; }
			set { engineText = value; }
		}

		public Font font
		{
			get { return engineFont; }
			set { engineFont = value; }
		}

		public int fontSize
		{
			get { return engineFontSize; }
			set { engineFontSize = value; }
		}
	}
}
