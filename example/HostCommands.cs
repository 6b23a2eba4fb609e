using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>
	/// What a player does, as the host feeds it to the engine: touches on named objects, raw fingers,
	/// pinches, keys, waiting, and a printout of the loaded scenes. The program's commands and the tests
	/// both go through here.
	/// </summary>
	public static class HostCommands
	{
		const int moveFrames = 10;

		public static void Wait(float seconds)
		{
			EngineHost.Run(seconds);
		}

		/// <summary>A touch down and up at the screen point of the named object's collider.</summary>
		public static void Tap(string name)
		{
			Vector2 point = ScreenPointOf(Find(name));
			Touch(point.x, point.y);
			Release();
		}

		/// <summary>Press on the named object, move to the screen point (x, y) and release there.</summary>
		public static void Drag(string name, float x, float y)
		{
			Vector2 start = ScreenPointOf(Find(name));
			Touch(start.x, start.y);
			Move(x, y);
			Release();
		}

		public static void Touch(float x, float y)
		{
			fingerPosition = new Vector2(x, y);
			EngineHost.SetTouches(new UnityEngine.Touch { fingerId = 0, position = fingerPosition, phase = TouchPhase.Began });
			EngineHost.Step();
		}

		/// <summary>Moves finger 0 to (x, y) over a few frames.</summary>
		public static void Move(float x, float y)
		{
			Vector2 from = fingerPosition;
			Vector2 to = new Vector2(x, y);
			for (int i = 1; i <= moveFrames; i++)
			{
				Vector2 next = from + (to - from) * ((float)i / moveFrames);
				EngineHost.SetTouches(new UnityEngine.Touch { fingerId = 0, position = next, deltaPosition = next - fingerPosition, phase = TouchPhase.Moved });
				fingerPosition = next;
				EngineHost.Step();
			}
		}

		public static void Release()
		{
			EngineHost.SetTouches(new UnityEngine.Touch { fingerId = 0, position = fingerPosition, phase = TouchPhase.Ended });
			EngineHost.Step();
			EngineHost.Step();
		}

		/// <summary>
		/// Two fingers about the screen's centre, their distance multiplied by factor while they turn
		/// about it by degrees (counter-clockwise on the screen).
		/// </summary>
		public static void Pinch(float factor, float degrees = 0)
		{
			Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			float half = Screen.height / 8f;
			Vector2[] last = { centre - new Vector2(half, 0), centre + new Vector2(half, 0) };
			EngineHost.SetTouches(Finger(0, last[0], Vector2.zero, TouchPhase.Began), Finger(1, last[1], Vector2.zero, TouchPhase.Began));
			EngineHost.Step();
			for (int i = 1; i <= moveFrames; i++)
			{
				float t = (float)i / moveFrames;
				Vector2 offset = Quaternion.Euler(0, 0, degrees * t) * new Vector3(half * Mathf.Lerp(1f, factor, t), 0, 0);
				Vector2 a = centre - offset;
				Vector2 b = centre + offset;
				EngineHost.SetTouches(Finger(0, a, a - last[0], TouchPhase.Moved), Finger(1, b, b - last[1], TouchPhase.Moved));
				last[0] = a;
				last[1] = b;
				EngineHost.Step();
			}
			EngineHost.SetTouches(Finger(0, last[0], Vector2.zero, TouchPhase.Ended), Finger(1, last[1], Vector2.zero, TouchPhase.Ended));
			EngineHost.Step();
			EngineHost.Step();
		}

		public static void Key(KeyCode key)
		{
			EngineHost.SetKey(key, true);
			EngineHost.Step();
			EngineHost.SetKey(key, false);
			EngineHost.Step();
		}

		static Vector2 fingerPosition;

		static UnityEngine.Touch Finger(int id, Vector2 position, Vector2 delta, TouchPhase phase)
		{
			return new UnityEngine.Touch { fingerId = id, position = position, deltaPosition = delta, phase = phase };
		}

		/// <summary>
		/// An object by name or path ending ("Panel/Button") in the loaded scenes, the active one first.
		/// </summary>
		public static GameObject Find(string name)
		{
			GameObject inactive = null;
			foreach (GameObject root in AllRoots())
			{
				foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
				{
					if (t.name == name || PathOf(t).EndsWith("/" + name))
					{
						if (t.gameObject.activeInHierarchy)
						{
							return t.gameObject;
						}
						inactive = inactive ?? t.gameObject;
					}
				}
			}
			if (inactive == null)
			{
				throw new ArgumentException("No object named " + name);
			}
			return inactive;
		}

		/// <summary>
		/// Where the object is seen on the screen: its collider's centre (else its position), through the
		/// camera drawn on top that shows its layer.
		/// </summary>
		public static Vector2 ScreenPointOf(GameObject go)
		{
			Collider collider = go.GetComponent<Collider>();
			Vector3 centre = collider != null ? collider.bounds.center : go.transform.position;
			List<Camera> cameras = new List<Camera>(UnityEngine.Object.FindObjectsOfType<Camera>());
			cameras.Sort((a, b) => b.depth.CompareTo(a.depth));
			foreach (Camera camera in cameras)
			{
				Vector3 viewport = camera.WorldToViewportPoint(centre);
				if ((camera.cullingMask & (1 << go.layer)) != 0 && viewport.z > 0 && viewport.x >= 0 && viewport.x <= 1 && viewport.y >= 0 && viewport.y <= 1)
				{
					return camera.WorldToScreenPoint(centre);
				}
			}
			throw new ArgumentException(go.name + " is seen by no camera");
		}

		/// <summary>The loaded scenes, and the hierarchy under name (every root when name is null).</summary>
		public static string Show(string name = null)
		{
			StringBuilder text = new StringBuilder();
			List<string> scenes = new List<string>();
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				Scene scene = SceneManager.GetSceneAt(i);
				scenes.Add(scene.name + (scene.name == SceneManager.GetActiveScene().name ? " (active)" : ""));
			}
			text.AppendLine("scenes: " + string.Join(", ", scenes));
			if (name != null)
			{
				Describe(Find(name).transform, 0, int.MaxValue, text);
				return text.ToString();
			}
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				Scene scene = SceneManager.GetSceneAt(i);
				text.AppendLine("[" + scene.name + "]");
				foreach (GameObject root in scene.GetRootGameObjects())
				{
					Describe(root.transform, 1, 2, text);
				}
			}
			text.AppendLine("[DontDestroyOnLoad]");
			foreach (GameObject root in EngineHost.KeptRoots())
			{
				Describe(root.transform, 1, 1, text);
			}
			return text.ToString();
		}

		static IEnumerable<GameObject> AllRoots()
		{
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
				{
					yield return root;
				}
			}
			foreach (GameObject root in EngineHost.KeptRoots())
			{
				yield return root;
			}
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
		}

		static void Describe(Transform t, int depth, int maxDepth, StringBuilder text)
		{
			List<string> components = new List<string>();
			foreach (Component c in t.GetComponents<Component>())
			{
				if (!(c is Transform) && c.GetType().Assembly != typeof(GameObject).Assembly)
				{
					components.Add(c.GetType().Name);
				}
			}
			Vector3 p = t.position;
			text.Append(new string(' ', depth * 2)).Append(t.name)
				.Append(t.gameObject.activeInHierarchy ? "" : " (inactive)")
				.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
			if (components.Count > 0)
			{
				text.Append(" ").Append(string.Join(", ", components));
			}
			text.AppendLine();
			if (depth < maxDepth)
			{
				foreach (Transform child in t)
				{
					Describe(child, depth + 1, maxDepth, text);
				}
			}
			else if (t.childCount > 0)
			{
				text.Append(new string(' ', (depth + 1) * 2)).AppendLine("... " + t.childCount + " children");
			}
		}
	}
}
