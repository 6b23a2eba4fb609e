using UnityEngine;
using DG.Tweening;

/// <summary>
/// The day and night button. Its dial carries the sun on top and the moon below, and turns half
/// a round between day and night.
/// </summary>
public class UITimeButton : City2UIButton
{
	[SerializeField]
	private Transform dial;

	public void SwitchTime(bool day, float duration)
	{
		this.dial.DOKill();
		this.dial.DOLocalRotate(new Vector3(0.0f, 0.0f, day ? 0.0f : 180.0f), duration).SetEase(Ease.InOutQuad);
	}
}
