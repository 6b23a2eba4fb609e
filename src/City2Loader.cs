/*
 * Starts full scene loads through the ZenvoRix Loader, and additive loads through Unity's
 * SceneManager, from a hidden persistent object that is created on first use. The Loader's
 * in-animation and out-animation completion events are passed on as this class's own static
 * events, and all tweens are killed when the in-animation completes. Level types map to scene
 * names. Helper methods look up loaded scenes, move objects into them, and load the UI scene only
 * when no City2UI exists. ClearLoader unsubscribes and destroys the hidden object, so the next
 * static call creates a fresh one.
 */
using System.Collections;
using ZenvoRix;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Wrapper class for SceneLoader
/// </summary>
public class City2Loader : MonoBehaviour
{
	/*  Nested  */

	public delegate void City2LoaderHandler();

	/*  Static  */

	public static event City2LoaderHandler OnLoadingAnimationIn;
	public static event City2LoaderHandler OnLoadingAnimationOut;

	static City2Loader instance;

	/// <summary>
	/// Created on first use by any static call below, and kept across scene loads, so its Loader
	/// event handlers outlive the load it starts. Initialize subscribes to the Loader events once
	/// per instance.
	/// </summary>
	static City2Loader Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("City2Loader");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<City2Loader>();
				instance.Initialize();
			}
			return instance;
		}
	}

	public static bool IsLoading
	{
		get
		{
			return Loader.IsLoading();
		}
	}

	public static void ClearLoader()
	{
		if (instance != null)
		{
			// The Loader's static events are unsubscribed before the object is destroyed, so they
			// no longer point at the destroyed instance.
			Loader.OnLoadAnimationInComplete -= instance.OnLoaderAnimationIn;
			Loader.OnLoadAnimationOutComplete -= instance.OnLoaderAnimationOut;

			Destroy(instance.gameObject);
			instance = null;
		}
	}

	/*  Functions  */

	void Initialize()
	{
		//initialize the scene loader
		Loader.loadingSceneName = "City2Loader";

		//hook up events
		Loader.OnLoadAnimationInComplete += OnLoaderAnimationIn;
		Loader.OnLoadAnimationOutComplete += OnLoaderAnimationOut;
	}

	public static void LoadLevel(LevelType levelType)
	{
		LoadLevel(Instance.GetLevelName(levelType));
	}

	public static void LoadLevel(string levelName)
	{
		Instance.DoLoadScene(levelName);
	}

	public static void LoadAdditionalLevel(LevelType additionalLevel)
	{
		LoadAdditionalLevel(Instance.GetLevelName(additionalLevel));
	}

	public static void LoadAdditionalLevel(string levelName, System.Action<Scene> completeDelegate = null, bool sync = true)
	{
		Instance.DoLoadAdditionalLevel(levelName, completeDelegate, sync);
	}

	public static bool GetSceneByName(string sceneName, out Scene scene)
	{
		bool found = false;
		scene = SceneManager.GetSceneByName(sceneName);
		// A build index of -1 counts as not found.
		if (scene.buildIndex != -1)
		{
			found = true;
		}

		return found;
	}

	public static void MoveObjectToScene(GameObject go, string sceneName)
	{
		Scene scene;
		if (GetSceneByName(sceneName, out scene))
		{
			// MoveGameObjectToScene accepts only root objects, so the object is detached from its
			// parent first. If the scene is not found, the object stays where it is, still under
			// its parent.
			go.transform.parent = null;
			SceneManager.MoveGameObjectToScene(go, scene);
		}
	}

	public static void TryLoadUI(System.Action<Scene> completeDelegate)
	{
		// No load is needed when City2UI.Instance is already set, or when an existing City2UI is
		// found and initialized. In that case completeDelegate runs at once, so it must not be
		// null here.
		bool loadAdditionalUI = false;
		if (City2UI.Instance == null)
		{
			City2UI ui = FindObjectOfType<City2UI>();
			if (ui != null)
			{
				ui.Initialize();
			}
			else
			{
				loadAdditionalUI = true;
				// Passing false selects the LoadScene branch of LoadLevelCoroutine.
				LoadAdditionalLevel("City2UI", completeDelegate, false);
			}
		}

		if (!loadAdditionalUI)
		{
			// When no load was needed, callers receive the scene returned for an empty name, not
			// the UI scene.
			Scene emptyScene = SceneManager.GetSceneByName(string.Empty);
			completeDelegate.Invoke(emptyScene);
		}
	}

	void DoLoadScene(string sceneName)
	{
		Loader.LoadScene(sceneName);
	}

	void DoLoadAdditionalLevel(string levelName, System.Action<Scene> completeDelegate, bool sync)
	{
		StartCoroutine(LoadLevelCoroutine(levelName, completeDelegate, sync));
	}

	IEnumerator LoadLevelCoroutine(string levelName, System.Action<Scene> completeDelegate, bool sync)
	{
		// With sync true, the coroutine polls the asynchronous additive load each frame until it
		// is done. With false it uses LoadScene, which Unity completes on the next frame, hence
		// the single yield.
		if (sync)
		{
			//load the new scene
			AsyncOperation loadOperation = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);

			while (!loadOperation.isDone)
			{
				yield return null;
			}
		}
		else
		{
			//load the new scene
			SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
			yield return null;
		}

		//callback
		Scene scene;
		// The callback fires only if a scene with that name can be found after the load.
		if (completeDelegate != null && GetSceneByName(levelName, out scene))
		{
			completeDelegate.Invoke(scene);
		}
	}

	/// <summary>
	/// Tweens are killed without being completed, and only then do the OnLoadingAnimationIn
	/// subscribers run.
	/// </summary>
	void OnLoaderAnimationIn(Loader loader)
	{
		//kill all the tweens when the animation is done
		DOTween.KillAll(false);

		if (OnLoadingAnimationIn != null)
		{
			OnLoadingAnimationIn.Invoke();
		}
	}

	void OnLoaderAnimationOut(Loader loader)
	{
		if (OnLoadingAnimationOut != null)
		{
			OnLoadingAnimationOut.Invoke();
		}
	}

	string GetLevelName(LevelType levelType)
	{
		string levelName = levelType.ToString();
		// ParentsPage maps to a fixed scene name; any other value gets "Level" appended to its
		// enum name.
		if (levelType == LevelType.ParentsPage)
		{
			levelName = "CsParentsPageLandscape";
		}
		else
		{
			levelName += "Level";
		}

		return levelName;
	}
}
