// Stand-in for the Unity engine (UnityEngine): EngineHost, not part of Unity: the host's controls and the frame loop.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static bool inEndOfFrame;

		/// <summary>Where every log line goes (Debug.Log*, exceptions of game code); the console by default.</summary>
		public static System.Action<string> LogHandler { get; set; } = System.Console.WriteLine;

		/// <summary>When set, an exception thrown by game code leaves Step instead of being only logged.</summary>
		public static bool ThrowOnException { get; set; }

		/// <summary>Set once Application.Quit was called.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Application.persistentDataPath.</summary>
		public static string PersistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EngineHostData");

		/// <summary>The time each frame lasts (Time.deltaTime at timeScale 1).</summary>
		public static float FrameTime { get; set; } = 0.02f;

		/// <summary>The scene that SceneManager.LoadScene(name) builds: build makes its GameObjects.</summary>
		public static void RegisterScene(string name, System.Action build)
		{
			SceneManager.EngineRegister(name, build);
		}

		/// <summary>What Resources.Load(path) returns; a GameObject becomes a prefab asset (no scene, no messages).</summary>
		public static void RegisterAsset(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null && go.transform.root.gameObject.engineScene != SceneManager.assetStore)
			{
				SceneManager.MoveToScene(go.transform.root.gameObject, SceneManager.assetStore);
			}
			Resources.assets[path] = asset;
		}

		/// <summary>
		/// A new prefab asset: it lives in no scene and gets no messages, so components added to it don't
		/// Awake. Parent a new child to it before adding the child's components.
		/// </summary>
		public static GameObject CreatePrefab(string name)
		{
			GameObject prefab = new GameObject(name);
			prefab.engineScene = SceneManager.assetStore;
			return prefab;
		}

		/// <summary>The root objects kept with DontDestroyOnLoad (Unity lists them as a scene of their own).</summary>
		public static GameObject[] KeptRoots()
		{
			return SceneManager.RootsOf(SceneManager.dontDestroyOnLoadScene).ToArray();
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.EngineSetSize(width, height);
		}

		/// <summary>The touches of the next frame; on later frames they carry on as Stationary, Ended ones go.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.EngineSetTouches(touches);
		}

		/// <summary>The mouse from the next frame on (GetMouseButtonDown/Up on the frame the button changes).</summary>
		public static void SetMouse(Vector2 position, bool button0Down)
		{
			Input.EngineSetMouse(position, button0Down);
		}

		/// <summary>A key held or released from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			Input.EngineSetKey(key, down);
		}

		/// <summary>Runs frames for that much game time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)System.Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		/// <summary>One frame, in Unity's order.</summary>
		public static void Step()
		{
			Input.EngineBeginFrame();
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.engineTime += Time.deltaTime;
			Time.engineUnscaledTime += FrameTime;

			StartNewBehaviours();
			FixedSteps();
			SendToAll("Update");
			Coroutine.EngineResume(false);
			MonoBehaviour.EngineFireInvokes();
			FrameUpdateComponents();
			SendToAll("LateUpdate");
			SceneManager.EngineProcessLoads();
			inEndOfFrame = true;
			try
			{
				Coroutine.EngineResume(true);
			}
			finally
			{
				inEndOfFrame = false;
			}
			DestroyPending();
		}

		static bool Running(MonoBehaviour mb)
		{
			return !mb.engineDestroyed && mb.engineEnabled && mb.gameObject.EngineLive;
		}

		static void StartNewBehaviours()
		{
			bool started = true;
			for (int pass = 0; started && pass < 10; pass++)
			{
				started = false;
				foreach (MonoBehaviour mb in MonoBehaviour.all.ToArray())
				{
					if (!mb.engineStarted && mb.engineAwoken && Running(mb))
					{
						mb.engineStarted = true;
						started = true;
						EngineMessages.Send(mb, "Start");
					}
				}
			}
		}

		static void FixedSteps()
		{
			float frameDelta = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			try
			{
				while (Time.fixedDeltaTime > 0f && Time.engineFixedTime + Time.fixedDeltaTime <= Time.engineTime + Time.EngineEpsilon)
				{
					Time.engineFixedTime += Time.fixedDeltaTime;
					SendToAll("FixedUpdate");
					Physics.EngineFixedStep();
				}
			}
			finally
			{
				Time.deltaTime = frameDelta;
			}
		}

		static void SendToAll(string message)
		{
			foreach (MonoBehaviour mb in MonoBehaviour.all.ToArray())
			{
				if (mb.engineStarted && Running(mb))
				{
					EngineMessages.Send(mb, message);
				}
			}
		}

		static void FrameUpdateComponents()
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.EngineLive)
				{
					continue;
				}
				foreach (Component component in go.components.ToArray())
				{
					if (component.engineDestroyed || !component.EngineIsEnabled())
					{
						continue;
					}
					try
					{
						component.EngineFrameUpdate();
					}
					catch (System.Exception e)
					{
						EngineMessages.Report(e);
					}
				}
			}
		}

		/// <summary>Carries out Object.Destroy: OnDisable and OnDestroy, children too.</summary>
		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object obj in batch)
				{
					DestroyNow(obj);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.engineDestroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				go.EngineDestroy();
			}
			else if (component is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (component != null)
			{
				component.gameObject.EngineRemoveComponent(component);
			}
			else
			{
				obj.engineDestroyed = true;
			}
		}

		/// <summary>
		/// Between tests: destroys every object at once (OnDisable/OnDestroy are sent, their exceptions only
		/// logged), unloads the scenes and resets Time, Input, PlayerPrefs, Screen, Physics and DOTween.
		/// Registered scenes and assets are forgotten unless keepRegistrations.
		/// </summary>
		public static void Reset(bool keepRegistrations = false)
		{
			bool throwOnException = ThrowOnException;
			ThrowOnException = false;
			try
			{
				foreach (GameObject go in GameObject.all.ToArray())
				{
					bool asset = go.transform.root.gameObject.engineScene == SceneManager.assetStore;
					if (go.transform.parent == null && !(asset && keepRegistrations))
					{
						go.EngineDestroy();
					}
				}
			}
			finally
			{
				ThrowOnException = throwOnException;
			}
			foreach (GameObject left in GameObject.all.ToArray())
			{
				if (left.transform.root.gameObject.engineScene != SceneManager.assetStore || !keepRegistrations)
				{
					foreach (Component component in left.components)
					{
						component.EngineMarkDestroyed();
					}
					left.engineDestroyed = true;
					GameObject.all.Remove(left);
				}
			}
			pendingDestroy.Clear();
			Coroutine.running.Clear();
			MonoBehaviour.invokes.Clear();
			SceneManager.EngineReset(keepRegistrations);
			if (!keepRegistrations)
			{
				Resources.EngineReset();
			}
			Time.EngineReset(FrameTime);
			// Like the simulated clock, chance repeats from one run to the next.
			Random.InitState(0);
			Input.EngineReset();
			PlayerPrefs.EngineReset();
			Screen.EngineSetSize(1024, 768);
			QuitRequested = false;
			Physics.EngineReset();
			DG.Tweening.DOTween.EngineReset();
		}
	}
}
