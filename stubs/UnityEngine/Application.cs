// Stand-in for the Unity engine (UnityEngine): Application, the data folder, Quit and the old LoadLevel calls.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath
		{
			get { return EngineHost.PersistentDataPath; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Only records the request (EngineHost.QuitRequested): the host decides when to stop.</summary>
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
			Debug.Log("Application.Quit");
		}

		[System.Obsolete("Use SceneManager.LoadScene")]
		public static void LoadLevel(string name)
		{
			SceneManager.LoadScene(name, LoadSceneMode.Single);
		}

		[System.Obsolete("Use SceneManager.LoadSceneAsync")]
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);
		}

		[System.Obsolete("Use SceneManager.LoadScene")]
		public static void LoadLevelAdditive(string name)
		{
			SceneManager.LoadScene(name, LoadSceneMode.Additive);
		}

		[System.Obsolete("Use SceneManager.LoadSceneAsync")]
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
		}
	}
}
