// Stand-in for the DOTween library (DG.Tweening): DOTweenPath, a component holding a path made in the editor; the game reads it and tweens along it.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenPath : MonoBehaviour
	{
		public float duration = 1f;
		public Ease easeType = Ease.OutQuad;
		public PathType pathType = PathType.Linear;
		public PathMode pathMode = PathMode.Full3D;
		public int pathResolution = 10;
		public Color pathColor = new Color(1f, 1f, 1f, 0.5f);
		public List<Vector3> wps = new List<Vector3>();
	}
}
