using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

namespace Example
{
	/// <summary>
	/// The animals of "Prefabs/ObjectHelper", two of each type in a group of their own, and the boat
	/// of each type among the attachable vehicles. An animal's root carries its behaviour, its touch
	/// collider (on the UI layer, where the UI camera finds the bar copies) and a Rigidbody; its
	/// children are the model "AnimalModel" (animation, renderers, head and eye attach points), the
	/// trigger on the Character layer, the drag marker, the speech bubble, the bar sprites and the
	/// voice.
	/// </summary>
	public static class AnimalPrefabs
	{
		public static readonly CharactorType[] Types = { CharactorType.Panda, CharactorType.Hippo, CharactorType.Penguin };

		public const int CountPerType = 2;

		public static void Fill(City2ObjectHelper helper, Transform prefabs)
		{
			List<CharactorProperty> properties = new List<CharactorProperty>();
			List<AttachableVehicleProperty> boats = new List<AttachableVehicleProperty>((AttachableVehicleProperty[])Host.Get(helper, "attachableVehicles"));
			foreach (CharactorType type in Types)
			{
				properties.Add(new CharactorProperty { prefabCharactor = new City2Charactor[] { MakeAnimal(type, prefabs) }, MaxCount = CountPerType });
				boats.Add(new AttachableVehicleProperty { vehicleType = type, vehicleObject = MakeBoat(type, prefabs) });
			}

			List<CharactorGroup> groups = new List<CharactorGroup>((CharactorGroup[])Host.Get(helper, "charactorGroups"));
			groups.Add(new CharactorGroup { groupName = "Animals", propertise = properties.ToArray() });
			Host.Set(helper, "charactorGroups", groups.ToArray());
			Host.Set(helper, "attachableVehicles", boats.ToArray());
		}

		/// <summary>An animal prefab of that type under parent (made as a prefab asset when parent is null).</summary>
		public static City2Animal MakeAnimal(CharactorType type, Transform parent)
		{
			GameObject root = parent != null ? Host.Make(type.ToString(), parent) : EngineHost.CreatePrefab(type.ToString());
			root.layer = LayerMask.NameToLayer("UI");
			BoxCollider touchCollider = root.AddComponent<BoxCollider>();
			touchCollider.center = new Vector3(0, 0.5f, 0);
			touchCollider.size = new Vector3(0.8f, 1, 0.8f);
			root.AddComponent<Rigidbody>().useGravity = false;

			// The model, with a clip per AnimalAnimationEnum value and the attach points.
			GameObject model = Host.Make("AnimalModel", root.transform);
			Animation animation = model.AddComponent<Animation>();
			foreach (AnimalAnimationEnum clipType in System.Enum.GetValues(typeof(AnimalAnimationEnum)))
			{
				AnimationClip clip = Host.Clip(clipType.ToString(), 1);
				bool loops = clipType == AnimalAnimationEnum.Walk01 || clipType == AnimalAnimationEnum.StandIdle || clipType == AnimalAnimationEnum.SitIdle;
				clip.wrapMode = loops ? WrapMode.Loop : WrapMode.Once;
				animation.AddClip(clip, clip.name);
			}
			Host.Set(model.AddComponent<AnimalAnimationPlayer>(), "animalAnimation", animation);
			Renderer head = Render("Head", model.transform, 0, 0.8f);
			Renderer body = Render("Body", model.transform, 0, 0.4f);
			GameObject sleepMask = Host.Make("SleepMask", model.transform, 0, 0.8f, 0);
			Renderer sleepMaskRender = Render("Mask", sleepMask.transform, 0, 0);
			Renderer sleepIconRender = Render("SleepIcon", sleepMask.transform, 0, 0.3f);

			// Hats (and glasses, at their own anchor) go on the head; glasses on the eyes, food in the
			// mouth, what the animal holds in its hand.
			GameObject headPoint = Host.Make("HeadPoint", model.transform, 0, 1, 0);
			Transform glasses = Host.Make("GlassesPosition", headPoint.transform, 0, -0.1f, 0.3f).transform;
			AnimalHeadAttachPoint headAttachPoint = headPoint.AddComponent<AnimalHeadAttachPoint>();
			Host.Set(headAttachPoint, "type", AnimalAttachPointType.Hat);
			Host.Set(headAttachPoint, "attachPointType", AttachPointType.Hat);
			Host.Set(headAttachPoint, "glassesPosition", glasses);
			Host.Set(AttachPoint<AnimalAttachPoint>("EyePoint", model.transform, 0.9f, 0.3f, AttachPointType.Glasses), "type", AnimalAttachPointType.Eye);
			AnimalAttachPoint hand = AttachPoint<AnimalAttachPoint>("HandPoint", model.transform, 0.4f, 0.4f, AttachPointType.Hand);
			Host.Set(hand, "type", AnimalAttachPointType.Hand);
			AttachPoint<AnimalMouseAttachPoint>("MouthPoint", model.transform, 0.7f, 0.4f, AttachPointType.Mouth);

			// What zebras, buses and other animals see.
			GameObject trigger = Host.MakeBox("Trigger", root.transform, new Vector3(0, 0.5f, 0), Vector3.one, "Character");
			trigger.GetComponent<BoxCollider>().isTrigger = true;
			trigger.AddComponent<City2CharactorTriggerHelper>();

			GameObject bubble = Host.Make("SpeechBubble", root.transform, 0, 1.6f, 0);
			GameObject billboard = Host.Make("Billboard", bubble.transform);
			List<GameObject> bubbleItems = new List<GameObject>();
			foreach (string icon in new[] { "Heart", "Food", "Music" })
			{
				GameObject item = Host.Make(icon, billboard.transform);
				item.AddComponent<SpriteRenderer>();
				bubbleItems.Add(item);
			}
			AnimalSpeechBubble speechBubble = bubble.AddComponent<AnimalSpeechBubble>();
			speechBubble.cameraFacingBillboard = billboard.AddComponent<CameraFacingBillboard>();
			Host.Set(speechBubble, "bubbleItems", bubbleItems.ToArray());

			// The bar copy's sprites: behind it while its map partner is out, and the selection mark.
			GameObject uiState = Host.Make("UIState", root.transform, 0, 0.5f, 0.5f);
			GameObject background = Host.Make("Background", uiState.transform);
			background.AddComponent<SpriteRenderer>();
			background.SetActive(false);
			GameObject selected = Host.Make("Selected", uiState.transform);
			selected.AddComponent<SpriteRenderer>();
			selected.SetActive(false);
			AnimalUIStateSpriteHelper stateSprites = uiState.AddComponent<AnimalUIStateSpriteHelper>();
			Host.Set(stateSprites, "backgroundSprite", background);
			Host.Set(stateSprites, "selectedIndication", selected);

			GameObject voice = Host.Make("Voice", root.transform);
			SoundPlayer soundPlayer = voice.AddComponent<SoundPlayer>();
			soundPlayer.poolSize = 2;
			soundPlayer.sounds = new SoundInfo[]
			{
				new SoundInfo { name = "Hello", clip = Host.Sound("Hello", 1) },
				new SoundInfo { name = "Excited", clip = Host.Sound("Excited", 1) }
			};
			Host.Set(voice.AddComponent<AnimalSoundHelper>(), "soundPlayer", soundPlayer);

			ParticleSystem particle = Host.Make("Particle", root.transform).AddComponent<ParticleSystem>();

			City2Animal animal = root.AddComponent<City2Animal>();
			Host.Set(animal, "type", type);
			Host.Set(animal, "handAttachPoints", new AnimalAttachPoint[] { hand });
			root.AddComponent<DPRaycastReceiver>();
			DPDragOnPlane drag = root.AddComponent<DPDragOnPlane>();
			Host.Set(root.AddComponent<RPMAnimal>(), "attachPointTypes", new AttachPointType[] { AttachPointType.Seat, AttachPointType.Stand });
			root.AddComponent<City2AnimalTransformHelper>();
			City2AnimalUIHelper uiHelper = root.AddComponent<City2AnimalUIHelper>();
			Host.Set(uiHelper, "sleepMaskTrans", sleepMask.transform);
			Host.Set(uiHelper, "particleSystem", particle);
			Host.Set(root.AddComponent<AnimalSleepMaskHelper>(), "sleepMaskTransform", sleepMask.transform);

			AnimalClothesHelper clothes = root.AddComponent<AnimalClothesHelper>();
			Host.Set(clothes, "hatClothes", new HatClothes[] { new HatClothes { hatType = RPMItemType.Helmet_01, clothes = Texture(type + "_Helmet_01") } });
			AnimalRenderHelper render = root.AddComponent<AnimalRenderHelper>();
			Host.Set(render, "animalClothesHelper", clothes);
			Host.Set(render, "headRender", head);
			Host.Set(render, "bodyRender", body);
			Host.Set(render, "sleepMaskRender", sleepMaskRender);
			Host.Set(render, "sleepIconRender", sleepIconRender);
			Host.Set(render, "defaultTextures", new Texture2D[] { Texture(type + "_0"), Texture(type + "_1") });

			GameObject marker = Host.Make("Marker", root.transform, 0, 3, 0);
			marker.AddComponent<Projector>();
			Host.Set(marker.AddComponent<AnimalMarker>(), "drag", drag);
			return animal;
		}

		/// <summary>The boat an animal of that type sits in on the water, shrunk away until its ride.</summary>
		static GameObject MakeBoat(CharactorType type, Transform parent)
		{
			GameObject root = Host.Make(type + "Boat", parent);
			GameObject boat = Host.Make("Boat", root.transform);
			boat.AddComponent<MeshRenderer>();
			boat.transform.localScale = Vector3.zero;
			Host.Set(root.AddComponent<AnimalBoatObjectHelper>(), "boatTrans", boat.transform);
			return root;
		}

		static T AttachPoint<T>(string name, Transform parent, float y, float z, AttachPointType type) where T : AttachPoint
		{
			return Host.Set(Host.Make(name, parent, 0, y, z).AddComponent<T>(), "attachPointType", type);
		}

		static Renderer Render(string name, Transform parent, float x, float y)
		{
			GameObject go = Host.Make(name, parent, x, y, 0);
			Renderer renderer = go.AddComponent<MeshRenderer>();
			renderer.sharedMaterial = new Material(Shader.Find("City2/Animal"));
			go.AddComponent<AnimalRender>();
			return renderer;
		}

		static Texture2D Texture(string name)
		{
			Texture2D texture = new Texture2D(4, 4);
			texture.name = name;
			return texture;
		}
	}
}
