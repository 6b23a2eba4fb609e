/*
 * Base class for level scenes. Awake caps the frame rate at 60 and runs the subclass's
 * InitializeLevel. It then calls StartLevel once the loading screen's out-animation finishes, or
 * half a second later when no load is running.
 */
using UnityEngine;

public abstract class GameLevel : MonoBehaviour
{
	/*  Static  */

	public static bool IsTestMode { get; protected set; }

	/*  Functions  */
	protected virtual void Awake()
	{
		Application.targetFrameRate = 60;

		//initialize the level
		InitializeLevel();

		//start the level
		if (City2Loader.IsLoading)
		{
			City2Loader.OnLoadingAnimationOut += OnLoadAnimationOutComplete;
		}
		else
		{
			Invoke("StartLevel", 0.5f);
		}
	}

	//abstract functions
	protected abstract void InitializeLevel();
	protected abstract void StartLevel();

	void OnLoadAnimationOutComplete()
	{
		// Unsubscribing first keeps the static event from calling this level again on a later
		// load.
		City2Loader.OnLoadingAnimationOut -= OnLoadAnimationOutComplete;

		StartLevel();
	}
}
