// Stand-in for the DOTween library (DG.Tweening): the path of a path tween (Linear or Catmull-Rom through the waypoints), walked at constant speed as DOTween does.
using UnityEngine;

namespace DG.Tweening
{
	internal sealed class TweenPath
	{
		internal readonly PathType type;
		internal readonly Vector3[] wps;
		readonly Vector3 startControl;
		readonly Vector3 endControl;
		float length;
		/// <summary>Linear: the fraction of the length at each waypoint. Catmull-Rom: the curve's parameter at each subdivision.</summary>
		float[] timesTable;
		/// <summary>Catmull-Rom: the length walked at each subdivision.</summary>
		float[] lengthsTable;

		/// <summary>As DOTween: the start position becomes the first waypoint, unless the path already starts there.</summary>
		internal TweenPath(PathType type, Vector3 start, Vector3[] waypoints, int resolution)
		{
			this.type = type;
			bool addStart = waypoints.Length == 0 || !Approximately(waypoints[0], start);
			wps = new Vector3[waypoints.Length + (addStart ? 1 : 0)];
			if (addStart)
			{
				wps[0] = start;
			}
			System.Array.Copy(waypoints, 0, wps, addStart ? 1 : 0, waypoints.Length);
			if (type == PathType.Linear)
			{
				SetLinearTables();
			}
			else
			{
				// DOTween's control points for an open path: the second waypoint before the start, the last step repeated after the end.
				startControl = wps.Length > 1 ? wps[1] : wps[0];
				Vector3 last = wps[wps.Length - 1];
				endControl = wps.Length > 1 ? last + (last - wps[wps.Length - 2]) : last;
				SetCurveTables(wps.Length * resolution);
			}
		}

		void SetLinearTables()
		{
			timesTable = new float[wps.Length];
			float[] lengths = new float[wps.Length];
			for (int i = 1; i < wps.Length; i++)
			{
				lengths[i] = Vector3.Distance(wps[i], wps[i - 1]);
				length += lengths[i];
			}
			float walked = 0f;
			for (int i = 1; i < wps.Length; i++)
			{
				walked += lengths[i];
				timesTable[i] = length > 0f ? walked / length : 1f;
			}
		}

		void SetCurveTables(int subdivisions)
		{
			timesTable = new float[subdivisions];
			lengthsTable = new float[subdivisions];
			Vector3 previous = CurvePoint(0f);
			for (int i = 1; i <= subdivisions; i++)
			{
				float t = (float)i / subdivisions;
				Vector3 point = CurvePoint(t);
				length += Vector3.Distance(point, previous);
				previous = point;
				timesTable[i - 1] = t;
				lengthsTable[i - 1] = length;
			}
		}

		/// <summary>Turns a fraction of the path's length into the curve's parameter (Linear paths need none), clamped to 0..1.</summary>
		internal float ConvertToConstantPathPerc(float perc)
		{
			if (type != PathType.Linear && perc > 0f && perc < 1f && length > 0f)
			{
				float walked = length * perc;
				float t0 = 0f;
				float l0 = 0f;
				float t1 = 0f;
				float l1 = 0f;
				for (int i = 0; i < lengthsTable.Length; i++)
				{
					if (lengthsTable[i] > walked)
					{
						t1 = timesTable[i];
						l1 = lengthsTable[i];
						if (i > 0)
						{
							l0 = lengthsTable[i - 1];
						}
						break;
					}
					t0 = timesTable[i];
				}
				perc = t0 + (walked - l0) / (l1 - l0) * (t1 - t0);
			}
			return perc < 0f ? 0f : perc > 1f ? 1f : perc;
		}

		internal Vector3 GetPoint(float perc)
		{
			return type == PathType.Linear ? LinearPoint(perc) : CurvePoint(perc);
		}

		Vector3 LinearPoint(float perc)
		{
			if (perc <= 0f || length <= 0f)
			{
				return wps[0];
			}
			for (int i = 1; i < wps.Length; i++)
			{
				if (timesTable[i] >= perc)
				{
					float partialLength = length * (perc - timesTable[i - 1]);
					Vector3 step = wps[i] - wps[i - 1];
					float stepLength = step.magnitude;
					return stepLength <= partialLength ? wps[i] : wps[i - 1] + step * (partialLength / stepLength);
				}
			}
			return wps[wps.Length - 1];
		}

		Vector3 CurvePoint(float perc)
		{
			int sections = wps.Length - 1;
			if (sections < 1)
			{
				return wps[0];
			}
			int current = (int)System.Math.Floor(perc * sections);
			if (current > sections - 1)
			{
				current = sections - 1;
			}
			float u = perc * sections - current;
			Vector3 a = current == 0 ? startControl : wps[current - 1];
			Vector3 b = wps[current];
			Vector3 c = wps[current + 1];
			Vector3 d = current + 2 > wps.Length - 1 ? endControl : wps[current + 2];
			return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
		}

		static bool Approximately(Vector3 a, Vector3 b)
		{
			return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
		}
	}
}
