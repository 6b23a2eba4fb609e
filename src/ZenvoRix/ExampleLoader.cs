/*
 * Adds the backbutton scene additively during each Loader transition whose target scene is not
 * allexamples.
 */
using UnityEngine;

namespace ZenvoRix {
	public class ExampleLoader : MonoBehaviour {
	
		public static void LoadScene (string name) {
			Loader.LoadScene(name);
		}
		
		public void Start()
		{
			Loader.OnLoadAdditionalScenes += OnLoadAdditionalScenes;
			
		}
		
		void OnLoadAdditionalScenes(Loader loader)
		{
			if(Loader.GetLoadingScene() != "allexamples")
			{
				// Unsubscribing first means this object adds the scene at most once.
				Loader.OnLoadAdditionalScenes -= OnLoadAdditionalScenes;
				Application.LoadLevelAdditive("backbutton");
			}
	
		}
	}

}
