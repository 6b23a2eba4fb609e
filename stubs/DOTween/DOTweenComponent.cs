// Stand-in for the DOTween library (DG.Tweening): the hidden component whose Update plays the tweens.
using UnityEngine;

namespace DG.Tweening
{
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.EngineUpdate(Time.deltaTime);
		}
	}
}
