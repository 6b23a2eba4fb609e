using DG.Tweening;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The title screen's scenery on the ground in front of its camera: the animals (the ObjectHelper
	/// asset's animal prefabs) with their walking paths and the hello paths of Hoppa (the hippo, in
	/// its hat) and the panda, which cross, so the two meet; the cars on their road; the clouds.
	/// </summary>
	public static class TitleAnimals
	{
		public static void Add(Transform root)
		{
			City2ObjectHelper helper = Resources.Load<City2ObjectHelper>("Prefabs/ObjectHelper");
			GameObject panda = helper.transform.Find(CharactorType.Panda.ToString()).gameObject;
			GameObject hippo = helper.transform.Find(CharactorType.Hippo.ToString()).gameObject;
			GameObject penguin = helper.transform.Find(CharactorType.Penguin.ToString()).gameObject;

			GameObject animals = Host.Make("SplashScreenAnimal", root);
			SplashScreenAnimal splashAnimal = animals.AddComponent<SplashScreenAnimal>();
			Host.Set(splashAnimal, "animalPrefabs", new GameObject[] { penguin, panda, hippo });
			Host.Set(splashAnimal, "hoppaPrefab", hippo);
			Host.Set(splashAnimal, "hoppaHatPrefab", ItemPrefabs.Prefab(RPMItemType.Helmet_01).gameObject);
			Host.Set(splashAnimal, "pandaPrefab", panda);
			Host.Set(splashAnimal, "paths", new DOTweenPath[]
			{
				Path("AnimalPath1", animals.transform, 12, new Vector3(-8, 0, 8), new Vector3(8, 0, 8)),
				Path("AnimalPath2", animals.transform, 12, new Vector3(8, 0, 1), new Vector3(-8, 0, 1))
			});
			Host.Set(splashAnimal, "hoppaHelloPath", Path("HoppaHelloPath", animals.transform, 10, new Vector3(-6, 0, 4), new Vector3(6, 0, 4)));
			Host.Set(splashAnimal, "pandaHelloPath", Path("PandaHelloPath", animals.transform, 10, new Vector3(6, 0, 4), new Vector3(-6, 0, 4)));

			GameObject cars = Host.Make("SplashScreenCar", root);
			SplashScreenCar splashCar = cars.AddComponent<SplashScreenCar>();
			splashCar.cars = new Transform[] { Thing("Car1", cars.transform, -10, 0, 6), Thing("Car2", cars.transform, 10, 0, 6) };
			splashCar.forwardPaths = new DOTweenPath[] { Path("CarPath", cars.transform, 8, new Vector3(-10, 0, 6), new Vector3(10, 0, 6)) };
			splashCar.backwardPaths = new DOTweenPath[] { Path("CarPathBack", cars.transform, 8, new Vector3(-10, 0, 6.5f), new Vector3(10, 0, 6.5f)) };

			// A cloud moves its first child along a path taken relative to the path's object.
			GameObject clouds = Host.Make("SplashScreenCloud", root);
			SplashScreenCloud splashCloud = clouds.AddComponent<SplashScreenCloud>();
			Transform cloud1 = Host.Make("Cloud1", clouds.transform, -12, 8, 12).transform;
			Thing("Sprite", cloud1, 0, 0, 0);
			Transform cloud2 = Host.Make("Cloud2", clouds.transform, -12, 10, 14).transform;
			Thing("Sprite", cloud2, 0, 0, 0);
			Host.Set(splashCloud, "clouds", new Transform[] { cloud1 });
			Host.Set(splashCloud, "delayClouds", new Transform[] { cloud2 });
			DOTweenPath cloudPath = Path("CloudPath", clouds.transform, 60, new Vector3(-12, 8, 12), new Vector3(12, 8, 12));
			cloudPath.transform.position = new Vector3(-12, 8, 12);
			Host.Set(splashCloud, "paths", new DOTweenPath[] { cloudPath });
		}

		static DOTweenPath Path(string name, Transform parent, float duration, params Vector3[] wps)
		{
			DOTweenPath path = Host.Make(name, parent).AddComponent<DOTweenPath>();
			path.duration = duration;
			path.easeType = Ease.Linear;
			path.wps.AddRange(wps);
			return path;
		}

		static Transform Thing(string name, Transform parent, float x, float y, float z)
		{
			GameObject go = Host.Make(name, parent, x, y, z);
			go.AddComponent<SpriteRenderer>();
			return go.transform;
		}
	}
}
