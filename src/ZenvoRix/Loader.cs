/*
 * Runs a scene transition as a per-frame state machine: LoadScene adds the loader scene on top of
 * the current one, its Loader object plays an intro animation, then Update loads the target scene,
 * raises the static events at each step and resumes the animation before the object destroys
 * itself. The static loading flag blocks new LoadScene requests until OnAnimatedOut clears it.
 */
using UnityEngine;
using System;
namespace ZenvoRix 
{
	public class Loader : MonoBehaviour {
		public delegate void EventHandler( Loader loader);
		public delegate bool ExternalLoadCompleteCheck();

		private enum State
		{
			AnimatingIn,
			LoadingEmpty,
			LoadingScene,
			LoadingAtlases,
			LoadingAdditional,
			AnimatingOut
		}
		
		public static bool useASync = true;
		public static string loadingSceneName = "loader";

		private State state;
		private static string nextScene;
		private static bool loading;
		

		public static EventHandler OnStartLoadSequence;
		public static EventHandler OnLoadAnimationInComplete;
		public static EventHandler OnLoadAdditionalScenes;
		public static EventHandler OnLoadSequenceComplete;
		public static EventHandler OnLoadAnimationOutStart;
		public static EventHandler OnLoadAnimationOutComplete;
		private static AsyncOperation loadingOperation;
		public static ExternalLoadCompleteCheck externalLoadCompleteCheck;
		public static void LoadScene( string sceneName)
		{
			// Requests made while a transition is still running are dropped, not queued.
			if(loading)
				return;
			nextScene = sceneName;
			loading = true;
			if(useASync)
			{
				if(loadingOperation == null || loadingOperation.isDone)
				{
					loadingOperation = Application.LoadLevelAdditiveAsync(loadingSceneName);
				}

			}
			else
			{
				Application.LoadLevelAdditive(loadingSceneName);
			}
		}

		void Start()
		{
			Debug.Log("Start loader");
			if(OnStartLoadSequence != null) OnStartLoadSequence(this);
			// Keeps the loader alive while Update replaces the current scenes with the next one.
			DontDestroyOnLoad(this.gameObject);
			state = State.AnimatingIn;
			GetComponent<Animation>().Play();
			// Sample applies the first animation frame immediately rather than on the next update.
			GetComponent<Animation>().Sample();
			
		}

		private void OnAnimatedIn()
		{
			// Holds the animation at play speed 0 and moves to LoadingEmpty, the state in which
			// Update starts loading the target scene.
			AnimationHelper.SetPlaySpeed(GetComponent<Animation>(), 0);
			state = State.LoadingEmpty;
			if(OnLoadAnimationInComplete != null) OnLoadAnimationInComplete(this);

			
		}

		private void OnStartAnimatedOut()
		{
			if(OnLoadAnimationOutStart != null) OnLoadAnimationOutStart(this);
		}

		
		private void OnAnimatedOut()
		{
			loading = false;
			if(OnLoadAnimationOutComplete != null) OnLoadAnimationOutComplete(this);
			Destroy(gameObject);
		}

		void Update()
		{
			switch(state)
			{
			case State.LoadingEmpty:
				// loadingOperation is null in synchronous mode, so this step passes at once; in
				// async mode it waits for the loader scene to finish loading.
				if(loadingOperation == null || loadingOperation.isDone)
				{
					state = State.LoadingScene;
					if(useASync)
					{
						loadingOperation = Application.LoadLevelAsync(nextScene);

					}
					else
					{
						Application.LoadLevel(nextScene);
					}
				}
				break;
			case State.LoadingScene:
				if(loadingOperation == null || loadingOperation.isDone)
				{
					state = State.LoadingAdditional;
					if(OnLoadAdditionalScenes != null) OnLoadAdditionalScenes(this);

				}
				break;
			case State.LoadingAdditional:
				if(loadingOperation == null || loadingOperation.isDone)
				{
					state = State.AnimatingOut;
					AnimationHelper.SetPlaySpeed(GetComponent<Animation>(), 1f);
					if(OnLoadSequenceComplete != null) OnLoadSequenceComplete(this);
				}
				break;
			default:
			break;

			}
		}

		public static bool IsLoading()
		{
			return loading;
		}

		public static string GetLoadingScene()
		{
			return nextScene;
		}
	}
}
