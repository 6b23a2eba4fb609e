// Stand-in for the Unity engine (UnityEngine): SpriteRenderer, a renderer holding a sprite and a tint; nothing is drawn.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		Sprite engineSprite;
		Color engineColor = new Color(1f, 1f, 1f, 1f);

		public Sprite sprite
		{
			get { return engineSprite; }
			set { engineSprite = value; }
		}

		public Color color
		{
			get { return engineColor; }
			set { engineColor = value; }
		}
	}
}
