using UnityEngine;
using DG.Tweening;

/// <summary>
/// Added at runtime to an element button: pulses its scale until Clear.
/// </summary>
public class TutorialElementPulse : MonoBehaviour
{
	private Vector3 originalScale;

	private Tweener pulseTweener;

	void Awake()
	{
		this.originalScale = transform.localScale;

		this.pulseTweener = transform.DOScale(this.originalScale * 1.2f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	}

	/// <summary>
	/// Stops the pulse and puts the scale back at once.
	/// </summary>
	public void Clear()
	{
		if (this.pulseTweener != null) {
			this.pulseTweener.Kill(false);
			this.pulseTweener = null;
		}

		transform.localScale = this.originalScale;
	}
}
