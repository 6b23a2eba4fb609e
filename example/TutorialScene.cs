using UnityEngine;

namespace Example
{
	/// <summary>
	/// What the tutorials find in the scenes: the town's TutorialManager (the hat prefab, the element
	/// steps and their sparkle), the UI's TutorialPanel with its input mask, and the house interior's
	/// "House@HoppaHello" animation with its "Point_Animal" child, which holds the hippo as it says hello.
	/// </summary>
	public static class TutorialScene
	{
		/// <summary>
		/// The town's TutorialManager (the town scene gives it its level as mapScene), which starts the
		/// tutorials with the level, and the ground under the drag plane's surface, where the hippo of
		/// the animal tutorial lands.
		/// </summary>
		public static TutorialManager AddTo(City2CameraController cameraController, RolePlayScene rolePlayScene)
		{
			float size = TownScene.GridSize * TownScene.TileSize;
			Host.MakeBox("Ground", null, new Vector3(size / 2, -0.55f, size / 2), new Vector3(size, 1, size), "Map");

			TutorialManager manager = Host.Make("TutorialManager").AddComponent<TutorialManager>();
			manager.cameraController = cameraController;
			manager.rolePlayScene = rolePlayScene;
			manager.hat = ItemPrefabs.Prefab(RPMItemType.Helmet_01);

			// First the houses and roads, then every element.
			Host.Set(manager, "elementSteps", new TutorialElementStep[]
			{
				new TutorialElementStep { elementTypes = new[] { ElementType.Civic, ElementType.Transport }, buildCountToFinish = 3 },
				new TutorialElementStep { elementTypes = new[] { ElementType.Civic, ElementType.Transport, ElementType.Water, ElementType.Rock }, buildCountToFinish = 2 }
			});
			GameObject sparkle = EngineHost.CreatePrefab("TutorialSparkle");
			sparkle.AddComponent<ParticleSystem>();
			Host.Set(manager, "elementParticle", sparkle);
			return manager;
		}

		/// <summary>
		/// The TutorialPanel under the UI root, its mask a hidden box over the whole UI camera's view,
		/// in front of every button.
		/// </summary>
		public static void AddPanel(Transform uiRoot)
		{
			GameObject panel = Host.Make("TutorialPanel", uiRoot);
			GameObject mask = Host.MakeBox("RPMMask", panel.transform, new Vector3(0, 0, -5), new Vector3(20, 20, 0.1f), "UI");
			panel.AddComponent<TutorialPanel>().rpmMask = mask;
			mask.SetActive(false);
		}

		/// <summary>The house's hello animation, its point where the hippo stands in the house.</summary>
		public static void AddHouseAnimation(Transform house)
		{
			GameObject hello = Host.Make("House@HoppaHello", house);
			Host.Make("Point_Animal", hello.transform, 1.38f, 0.19f, 1.73f);
			Animation animation = hello.AddComponent<Animation>();
			animation.playAutomatically = false;
			animation.AddClip(Host.Clip("HoppaHello", 4.6f), "HoppaHello");
		}
	}
}
