using UnityEngine;

/// <summary>
/// Scales the attached sprite in Awake so it covers the orthographic camera view; orthographicSize
/// is half the view height, so a size of 5 gives a world height of 10.
/// </summary>
public class SpriteFitScreen : MonoBehaviour
{
	// refrence camera
	[SerializeField]
	Camera orthographicCamera;

	[SerializeField]
	bool fitWidth = true;
	[SerializeField]
	bool fitHeight = true;
	[SerializeField]
	bool adjustWidth;
	[SerializeField]
	bool adjustHeight;

	// sprite component
	SpriteRenderer spriteRenderer;
	
	// screen height and width in world space
	float worldScreenHeight;
	float worldScreenWidth;
	
	void Awake()
	{
		// reference sprite component on the same object
		this.spriteRenderer = GetComponent<SpriteRenderer>();
		
		// calculate the world height of the camera
		this.worldScreenHeight = this.orthographicCamera.orthographicSize * 2f;
		
		// calculate the world width based on the height ratio
		this.worldScreenWidth = this.worldScreenHeight / Screen.height * Screen.width;

		// Fitting both axes stretches the sprite independently; with neither flag set the scale is
		// left untouched.
		if(fitWidth && fitHeight)
		{
			FitWidthAndHeight();
		}
		else if(fitWidth)
		{
			FitWidthAdjustHeight();
		}
		else if(fitHeight)
		{
			FitHeightAdjustWidth();
		}
	}
	
	void FitWidthAndHeight()
	{
		// set the scale by calutating the world width by the sprite width
		base.transform.localScale = new Vector3(this.worldScreenWidth / spriteRenderer.sprite.bounds.size.x, this.worldScreenHeight / spriteRenderer.sprite.bounds.size.y, 1f);
	}

	void FitWidthAdjustHeight()
	{
		// set the scale by calutating the world width by the sprite width
		float scale = this.worldScreenWidth / spriteRenderer.sprite.bounds.size.x;
		// Reusing the width scale for height keeps the aspect ratio; otherwise height stays at 1.
		base.transform.localScale = new Vector3(scale, adjustHeight ? scale : 1f, 1f);
	}

	void FitHeightAdjustWidth()
	{
		// set the scale by calutating the world height by the sprite height
		float scale = this.worldScreenHeight / spriteRenderer.sprite.bounds.size.y;
		base.transform.localScale = new Vector3(adjustWidth ? scale : 1f, scale, 1f);
	}
}
