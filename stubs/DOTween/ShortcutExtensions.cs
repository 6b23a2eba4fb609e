// Stand-in for the DOTween library (DG.Tweening): the tween shortcuts on Transform and SpriteRenderer, and DOKill/DOPause/DOTogglePause on components.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector3Tween(target, duration, () => target.position, v => target.position = v, endValue, snapping);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector3Tween(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);
		}

		/// <summary>Moves the local x only; y and z stay free for others to change meanwhile.</summary>
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			Tweener t = new Tweener(target, duration);
			float start = 0f;
			t.engineStartup = () => start = target.localPosition.x;
			t.engineApply = position =>
			{
				Vector3 v = target.localPosition;
				v.x = Snap(start + (endValue - start) * t.Eased(position), snapping);
				target.localPosition = v;
			};
			return t;
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector3Tween(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>As DOTween's RotateMode.Fast: Euler angles, each axis the short way round.</summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			// This stub takes no RotateMode argument and always rotates as DOTween's default,
			// RotateMode.Fast.
			Tweener t = new Tweener(target, duration);
			Vector3 start = Vector3.zero;
			Vector3 change = Vector3.zero;
			t.engineStartup = () =>
			{
				start = target.localRotation.eulerAngles;
				Vector3 end = new Vector3(endValue.x > 360f ? endValue.x % 360f : endValue.x, endValue.y > 360f ? endValue.y % 360f : endValue.y, endValue.z > 360f ? endValue.z % 360f : endValue.z);
				change = new Vector3(ShortWay(end.x - start.x), ShortWay(end.y - start.y), ShortWay(end.z - start.z));
			};
			t.engineApply = position => target.localRotation = Quaternion.Euler(start + change * t.Eased(position));
			return t;
		}

		/// <summary>
		/// As DOTween: the scale swings vibrato times a second around its start, each swing shorter and (by elasticity)
		/// weaker, and ends where it started; each swing eases OutQuad, whatever ease is set.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			elasticity = elasticity > 1f ? 1f : elasticity < 0f ? 0f : elasticity;
			float strength = punch.magnitude;
			int swings = (int)(vibrato * duration);
			if (swings < 2)
			{
				swings = 2;
			}
			float decay = strength / swings;
			float[] durations = new float[swings];
			float sum = 0f;
			for (int i = 0; i < swings; i++)
			{
				durations[i] = duration * (i + 1) / swings;
				sum += durations[i];
			}
			for (int i = 0; i < swings; i++)
			{
				durations[i] *= duration / sum;
			}
			Vector3[] offsets = new Vector3[swings];
			for (int i = 0; i < swings - 1; i++)
			{
				if (i == 0)
				{
					offsets[i] = punch;
				}
				else if (i % 2 != 0)
				{
					offsets[i] = -Vector3.ClampMagnitude(punch, strength * elasticity);
				}
				else
				{
					offsets[i] = Vector3.ClampMagnitude(punch, strength);
				}
				strength -= decay;
			}

			Tweener t = new Tweener(target, duration);
			Vector3 start = Vector3.zero;
			t.engineStartup = () => start = target.localScale;
			t.engineApply = position =>
			{
				int swing = swings - 1;
				float swingStart = 0f;
				for (int i = 0; i < swings; i++)
				{
					if (position <= swingStart + durations[i])
					{
						swing = i;
						break;
					}
					swingStart += durations[i];
				}
				if (swing == swings - 1)
				{
					swingStart = duration - durations[swing];
				}
				Vector3 from = start + (swing == 0 ? Vector3.zero : offsets[swing - 1]);
				Vector3 to = start + offsets[swing];
				float eased = EaseManager.Evaluate(Ease.OutQuad, position - swingStart, durations[swing], 0f, 0f);
				target.localScale = from + (to - from) * eased;
			};
			return t;
		}

		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			// gizmoColor is ignored in this stub; DOTween uses it to draw the path in the editor.
			return PathTween(target, path, duration, pathType, pathMode, resolution, false);
		}

		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return PathTween(target, path, duration, pathType, pathMode, resolution, true);
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			Tweener t = new Tweener(target, duration);
			Color start = endValue;
			t.engineStartup = () => start = target.color;
			t.engineApply = position => target.color = Color.LerpUnclamped(start, endValue, t.Eased(position));
			return t;
		}

		/// <summary>Kills the tweens of this target (a Transform, a SpriteRenderer...); nothing for a null target.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		public static int DOPause(this Component target)
		{
			return DOTween.PauseTarget(target, false);
		}

		public static int DOTogglePause(this Component target)
		{
			return DOTween.PauseTarget(target, true);
		}

		static Tweener Vector3Tween(Transform target, float duration, System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, bool snapping)
		{
			Tweener t = new Tweener(target, duration);
			Vector3 start = Vector3.zero;
			t.engineStartup = () => start = getter();
			t.engineApply = position =>
			{
				Vector3 v = start + (endValue - start) * t.Eased(position);
				setter(snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v);
			};
			return t;
		}

		static float Snap(float value, bool snapping)
		{
			return snapping ? (float)System.Math.Round(value) : value;
		}

		static float ShortWay(float change)
		{
			float abs = change > 0f ? change : -change;
			if (abs > 180f)
			{
				return change > 0f ? -(360f - abs) : 360f - abs;
			}
			return change;
		}

		static Tweener PathTween(Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, bool isLocal)
		{
			Tweener t = new Tweener(target, duration);
			Vector3[] waypoints = (Vector3[])path.Clone();
			TweenPath tweenPath = null;
			t.engineStartup = () => tweenPath = new TweenPath(pathType, isLocal ? target.localPosition : target.position, waypoints, resolution);
			t.engineApply = position =>
			{
				float perc = tweenPath.ConvertToConstantPathPerc(t.Eased(position));
				Vector3 point = tweenPath.GetPoint(perc);
				if (isLocal)
				{
					target.localPosition = point;
				}
				else
				{
					target.position = point;
				}
				// Turning here comes only from a look-ahead value, while DOTween's SetLookAt can
				// also face a fixed point or a transform.
				if (t.engineLookAhead >= 0f && pathMode != PathMode.Ignore)
				{
					LookAlongPath(target, tweenPath, perc, point, t.engineLookAhead, pathMode, isLocal);
				}
			};
			return t;
		}

		/// <summary>DOTween's orientation towards the path: the target faces the point lookAhead further on.</summary>
		static void LookAlongPath(Transform target, TweenPath path, float perc, Vector3 point, float lookAhead, PathMode pathMode, bool isLocal)
		{
			float aheadPerc = perc + lookAhead;
			if (aheadPerc > 1f)
			{
				aheadPerc = path.type == PathType.Linear ? 1f : 1.00001f;
			}
			Vector3 lookAt = path.GetPoint(aheadPerc);
			if (path.type == PathType.Linear)
			{
				Vector3 last = path.wps[path.wps.Length - 1];
				if (lookAt == last && path.wps.Length > 1)
				{
					lookAt = point == last ? last + (last - path.wps[path.wps.Length - 2]) : last;
				}
			}
			if (isLocal && target.parent != null)
			{
				lookAt = target.parent.TransformPoint(lookAt);
			}
			if (pathMode == PathMode.Full3D)
			{
				Vector3 diff = lookAt - target.position;
				if (diff == Vector3.zero)
				{
					diff = target.forward;
				}
				target.rotation = Quaternion.LookRotation(diff, target.up);
				return;
			}
			Vector3 position = target.position;
			float rotZ = Mathf.Atan2(lookAt.y - position.y, lookAt.x - position.x) * Mathf.Rad2Deg;
			if (rotZ < 0f)
			{
				rotZ += 360f;
			}
			float rotY = 0f;
			if (pathMode == PathMode.Sidescroller2D)
			{
				rotY = lookAt.x < position.x ? 180f : 0f;
				if (rotZ > 90f && rotZ < 270f)
				{
					rotZ = 180f - rotZ;
				}
			}
			target.rotation = Quaternion.Euler(0f, rotY, rotZ);
		}
	}
}
