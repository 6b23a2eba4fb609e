// Stand-in for the Unity engine (UnityEngine): Sprite, a rectangle of a texture with a pivot.
namespace UnityEngine
{
	public class Sprite : Object
	{
		Texture2D engineTexture;
		Rect engineRect;
		Vector2 enginePivot;
		float enginePixelsPerUnit;

		Sprite()
		{
		}

		/// <summary>pivot is relative to the rectangle (0.5, 0.5 is the centre), as in Unity.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite sprite = new Sprite();
			sprite.engineTexture = texture;
			sprite.engineRect = rect;
			sprite.enginePivot = pivot;
			sprite.enginePixelsPerUnit = pixelsPerUnit;
			return sprite;
		}

		public Texture2D texture
		{
			get { return engineTexture; }
		}

		public Rect rect
		{
			get { return engineRect; }
		}

		/// <summary>In local units: the rectangle's size over pixelsPerUnit, centred according to the pivot.</summary>
		public Bounds bounds
		{
			get
			{
				float w = engineRect.width / enginePixelsPerUnit;
				float h = engineRect.height / enginePixelsPerUnit;
				Vector3 center = new Vector3((0.5f - enginePivot.x) * w, (0.5f - enginePivot.y) * h, 0f);
				return new Bounds(center, new Vector3(w, h, 0f));
			}
		}
	}
}
