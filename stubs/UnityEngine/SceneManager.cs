// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes built from the host's registered builders.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	/// <summary>One loaded scene (or the hidden stores of DontDestroyOnLoad objects and of prefab assets).</summary>
	internal class SceneData
	{
		public string name;
		public int buildIndex;
		public bool isLoaded = true;
		public bool building;
		public bool isAssetStore;

		public bool IsLive
		{
			get { return isLoaded && !building && !isAssetStore; }
		}
	}

	public struct Scene
	{
		internal SceneData data;

		internal Scene(SceneData data)
		{
			this.data = data;
		}

		public string name
		{
			get { return data == null ? null : data.name; }
		}

		/// <summary>-1 unless the scene is loaded.</summary>
		public int buildIndex
		{
			get { return isLoaded ? data.buildIndex : -1; }
		}

		public bool isLoaded
		{
			get { return data != null && data.isLoaded; }
		}

		public bool IsValid()
		{
			return isLoaded;
		}

		public GameObject[] GetRootGameObjects()
		{
			return SceneManager.RootsOf(data).ToArray();
		}
	}

	public static class SceneManager
	{
		class PendingLoad
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation operation;
			public int requestFrame;
		}

		static Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
		static List<string> buildOrder = new List<string>();
		static List<SceneData> loaded = new List<SceneData>();
		static List<PendingLoad> pending = new List<PendingLoad>();
		static SceneData active;
		static SceneData buildingScene;
		internal static SceneData dontDestroyOnLoadScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };
		internal static SceneData assetStore = new SceneData { name = "Assets", buildIndex = -1, isAssetStore = true };

		static SceneData Active
		{
			get
			{
				if (active == null)
				{
					active = new SceneData { name = "Untitled", buildIndex = -1 };
					loaded.Add(active);
				}
				return active;
			}
		}

		/// <summary>Where a new GameObject goes: the scene being built, else the active scene.</summary>
		internal static SceneData EngineTargetScene
		{
			get { return buildingScene ?? Active; }
		}

		internal static void EngineRegister(string name, System.Action build)
		{
			if (!builders.ContainsKey(name))
			{
				buildOrder.Add(name);
			}
			builders[name] = build;
		}

		internal static List<GameObject> RootsOf(SceneData scene)
		{
			List<GameObject> roots = new List<GameObject>();
			if (scene == null)
			{
				return roots;
			}
			foreach (GameObject go in GameObject.all)
			{
				if (go.transform.engineParent == null && go.engineScene == scene)
				{
					roots.Add(go);
				}
			}
			return roots;
		}

		internal static void MoveToScene(GameObject go, SceneData scene)
		{
			go.engineScene = scene;
			go.EngineSyncActive();
		}

		public static Scene GetActiveScene()
		{
			return new Scene(Active);
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded || !loaded.Contains(scene.data))
			{
				return false;
			}
			active = scene.data;
			return true;
		}

		public static int sceneCount
		{
			get { return loaded.Count; }
		}

		public static Scene GetSceneAt(int index)
		{
			return new Scene(loaded[index]);
		}

		/// <summary>A loaded scene by name; an invalid scene (buildIndex -1) when none is loaded.</summary>
		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData scene in loaded)
			{
				if (scene.name == name)
				{
					return new Scene(scene);
				}
			}
			return default(Scene);
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			if (go.transform.parent != null || !scene.isLoaded)
			{
				Debug.LogError("MoveGameObjectToScene: only root GameObjects can be moved to a loaded scene.");
				return;
			}
			MoveToScene(go, scene.data);
		}

		/// <summary>As in Unity, the load is carried out at the end of the frame (or of the next frame, when called between frames).</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Request(sceneName, mode, null);
		}

		/// <summary>The scene is built, and the operation done, on the next frame.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			AsyncOperation operation = new AsyncOperation();
			return Request(sceneName, mode, operation) ? operation : null;
		}

		static bool Request(string sceneName, LoadSceneMode mode, AsyncOperation operation)
		{
			if (!builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			pending.Add(new PendingLoad { name = sceneName, mode = mode, operation = operation, requestFrame = Time.frameCount });
			return true;
		}

		/// <summary>Destroys the scene's objects at once (OnDisable, OnDestroy) and unloads it.</summary>
		[System.Obsolete("Use SceneManager.UnloadSceneAsync. This function is not safe to use during triggers and under other circumstances. See Scripting reference for more details.")]
		public static bool UnloadScene(string sceneName)
		{
			SceneData scene = GetSceneByName(sceneName).data;
			if (scene == null)
			{
				Debug.LogError("Unloading the last loaded scene " + sceneName + " is not supported or the scene is not loaded.");
				return false;
			}
			Unload(scene);
			return true;
		}

		static void Unload(SceneData scene)
		{
			foreach (GameObject go in RootsOf(scene))
			{
				go.EngineDestroy();
			}
			scene.isLoaded = false;
			loaded.Remove(scene);
			if (active == scene)
			{
				active = loaded.Count > 0 ? loaded[0] : null;
			}
		}

		/// <summary>
		/// Frame step: carries out LoadScene requests and the async loads asked on an earlier frame. A
		/// LoadScene asked by the Awake of a scene built here is carried out in the same pass: Unity has
		/// it loaded before the next frame's coroutines resume.
		/// </summary>
		internal static void EngineProcessLoads()
		{
			for (bool built = true; built; )
			{
				built = false;
				foreach (PendingLoad load in pending.ToArray())
				{
					if (load.operation != null && load.requestFrame >= Time.frameCount)
					{
						continue;
					}
					pending.Remove(load);
					Build(load.name, load.mode);
					if (load.operation != null)
					{
						load.operation.isDone = true;
					}
					built = true;
				}
			}
		}

		/// <summary>Runs the builder with new GameObjects going to the new scene; Awake/OnEnable follow once it is built.</summary>
		static void Build(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData old in loaded.ToArray())
				{
					Unload(old);
				}
			}
			SceneData scene = new SceneData { name = name, buildIndex = buildOrder.IndexOf(name), building = true };
			loaded.Add(scene);
			if (mode == LoadSceneMode.Single)
			{
				active = scene;
			}
			SceneData outer = buildingScene;
			buildingScene = scene;
			try
			{
				builders[name]();
			}
			catch (System.Exception e)
			{
				EngineMessages.Report(e);
			}
			finally
			{
				buildingScene = outer;
				scene.building = false;
			}
			foreach (GameObject go in RootsOf(scene))
			{
				go.EngineSyncActive();
			}
		}

		internal static void EngineReset(bool keepRegistrations)
		{
			if (!keepRegistrations)
			{
				builders.Clear();
				buildOrder.Clear();
			}
			loaded.Clear();
			pending.Clear();
			active = null;
			buildingScene = null;
		}
	}
}
