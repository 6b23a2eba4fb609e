/*
 * Builds the encyclopedia page and its buttons from the core combination table at edit time. AddTo
 * reads the table into lists of result buildings and new elements, then lays out the camera, the
 * scrolling rows and the recipe. The recipe itself is built by Combination with the Slots and
 * Elements helpers. AddTo then hands every part to an EncyclopediaManager and links the open and
 * close buttons to its Open and Close. The same two lists, in first-seen table order, fix the
 * order of the row entries, the recipe's building models and its element icons, so the three stay
 * in step.
 */
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using ZenvoRix;

namespace Example
{
	/// <summary>
	/// The encyclopedia's part of the "City2UI" scene (added after the UI's sound player): its open
	/// button beside Home, its opening sound, the point the new buildings' icons fly to, and the page
	/// that drops in over the UI (in front of it, so it takes every touch while open): its camera, a
	/// scrolling row of building entries (one per result of the combination table) and a row of animal
	/// entries, the recipe with its slots and the animal view, and the close button.
	/// </summary>
	public static class EncyclopediaScene
	{
		public const UIButtonType ButtonType = UIButtonType.Encyclopedia;

		static readonly CharactorType[] animals = { CharactorType.Panda, CharactorType.Hippo, CharactorType.Penguin };

		public static void AddTo(Transform uiRoot)
		{
			List<BuildingType> buildingTypes = new List<BuildingType>();
			List<ElementType> elementTypes = new List<ElementType>();
			// Each building and element type is kept once, in the order the table first gives it;
			// a table with several recipes for one result still yields a single entry.
			foreach (CombinationTerm term in new CombinationTableReader().ReadCombinationTable(CombinationTableType.Core).Table)
			{
				if (!buildingTypes.Contains(term.Result.resultBuilding))
				{
					buildingTypes.Add(term.Result.resultBuilding);
				}
				if (!elementTypes.Contains(term.NewElementType))
				{
					elementTypes.Add(term.NewElementType);
				}
			}

			// The row entries use the normal material and the recipe's prefab models use the
			// single-colour one. The grayscale material exists only in the manager's field.
			Material normal = NewMaterial("Encyclopedia_Normal");
			Material single = NewMaterial("Encyclopedia_SingleColor");

			// The manager's component comes last, so the recipe's Start hides it before the
			// manager's Start hides the whole page.
			GameObject page = Host.Make("Encyclopedia", uiRoot, 0, 0, -2);

			// The camera sits 8 units in front of the page. With a near plane of 0.3 and a far
			// plane of 20, it sees page-relative z from -7.7 to 12, which covers the close button
			// at -0.5 and the blocker at 1.
			GameObject cameraObject = Host.Make("EncyclopediaCamera", page.transform, 0, 0, -8);
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 5;
			camera.nearClipPlane = 0.3f;
			camera.farClipPlane = 20;
			// Depth 20 draws this camera after any camera of lower depth, so the page renders over
			// the UI.
			camera.depth = 20;
			camera.cullingMask = City2Layer.UI;
			cameraObject.AddComponent<DPRaycastCamera>();
			// The camera starts inactive. The page only becomes visible once the manager's
			// encyclopediaCamera field is used to turn it on.
			cameraObject.SetActive(false);

			// Orthographic size 5 shows 10 units of height, so the 10.5-unit blocker covers the
			// view's whole height.
			Host.MakeBox("Blocker", page.transform, new Vector3(0, 0, 1), new Vector3(14, 10.5f, 0.1f), "UI");

			GameObject pageGroup = Host.Make("PageGroup", page.transform);
			Host.Make("ContentStart", pageGroup.transform, -6.6f, 3);
			GameObject selected = Host.Make("Selected", pageGroup.transform, 0, 3, 0.1f);
			selected.AddComponent<SpriteRenderer>().sprite = MakeSprite("Selected");
			// The first entry made, or null when the table yields no building. The manager takes
			// it as the building selected at first.
			EncyclopediaBuilding first = null;
			// Entries are 1.4 apart and 1.2 wide. With three buildings they sit at x -5.6, -4.2
			// and -2.8, and x ends at -1.4.
			float x = -5.6f;
			foreach (BuildingType type in buildingTypes)
			{
				EncyclopediaBuilding entry = BuildingEntry(Host.Make("Encyclopedia_" + type, pageGroup.transform, x, 3), type, normal);
				entry.gameObject.AddComponent<DPRaycastReceiver>();
				first = first ?? entry;
				x += 1.4f;
			}
			// x has already moved one step past the last entry, so ContentEnd lands 1.0 beyond
			// that entry's centre: -1.8 in the three-building example. With no buildings it lands
			// at -6.0.
			Host.Make("ContentEnd", pageGroup.transform, x - 0.4f, 3);
			for (int i = 0; i < animals.Length; i++)
			{
				// Animal entries take the same 1.4 spacing as the building row, one row lower at y
				// 1.4, in the order of the animals array.
				GameObject entry = Host.MakeBox("Encyclopedia_" + animals[i], pageGroup.transform, new Vector3(-5.6f + 1.4f * i, 1.4f, 0), new Vector3(1.2f, 1.2f, 0.2f), "UI");
				entry.AddComponent<DPRaycastReceiver>();
				Host.Set(entry.AddComponent<EncyclopediaAnimal>(), "animalType", animals[i]);
				Model(entry.transform, normal);
			}

			// The strip behind the rows scrolls them sideways.
			GameObject strip = Host.MakeBox("ScrollBG", page.transform, new Vector3(0, 2.2f, 0.5f), new Vector3(14, 3, 0.1f), "UI");
			strip.AddComponent<DPRaycastReceiver>();
			SVGImporter.SVGRenderer stripRenderer = strip.AddComponent<SVGImporter.SVGRenderer>();
			DPScrollView scrollView = strip.AddComponent<DPScrollView>();
			Host.Set(scrollView, "targetCamera", camera);
			Host.Set(scrollView, "scrollTargetTransform", pageGroup.transform);
			// The scroll limits are the two markers made under pageGroup. Those markers move with
			// the content, while the bounds stay fixed on the page.
			scrollView.contentBorder1 = pageGroup.transform.Find("ContentStart");
			scrollView.contentBorder2 = pageGroup.transform.Find("ContentEnd");
			// Bound1 shares ContentStart's x of -6.6, so the row's left border starts aligned with
			// the view's left bound.
			scrollView.bound1 = Host.Make("Bound1", page.transform, -6.6f, 3).transform;
			scrollView.bound2 = Host.Make("Bound2", page.transform, 6.6f, 3).transform;

			// Combination must run before the close button is made. Its Find lookup later relies
			// on the name "CloseButton" being unique among the page's children.
			EncyclopediaCombination combination = Combination(page.transform, uiRoot, buildingTypes, elementTypes, single);
			Button(Host.MakeBox("CloseButton", page.transform, new Vector3(5.9f, 4.3f, -0.5f), new Vector3(0.8f, 0.8f, 0.2f), "UI"));

			EncyclopediaManager manager = page.AddComponent<EncyclopediaManager>();
			Host.Set(manager, "encyclopediaCamera", camera);
			Host.Set(manager, "firstSelectedBuilding", first);
			Host.Set(manager, "pageGroup", pageGroup.AddComponent<EncyclopediaPageGroup>());
			Host.Set(manager, "combination", combination);
			Host.Set(manager, "scrollView", scrollView);
			Host.Set(manager, "normalMaterial", normal);
			Host.Set(manager, "grayscaleMaterial", NewMaterial("Encyclopedia_Grayscale"));
			Host.Set(manager, "buildingSelected", selected.transform);
			Host.Set(manager, "unlockbuildingsForAnimal", new Transform[0]);
			Host.Set(manager, "autoFitScreens", new AutoFitScreen[0]);
			Host.Set(manager, "sortLayerArray", new int[0]);
			Host.Set(manager, "spriteArray", new SpriteArray[0]);
			Host.Set(manager, "scrollBGMeshRenderer", stripRenderer);
			// uiRoot must carry a City2UI, which receives the manager.
			Host.Set(uiRoot.GetComponent<City2UI>(), "encyclopediaManager", manager);

			// The first SoundPlayer found under uiRoot must already exist. Its array is replaced
			// with a copy that adds "WikiTap" at the end, so the earlier sounds keep their
			// indices.
			SoundPlayer sounds = uiRoot.GetComponentInChildren<SoundPlayer>();
			List<SoundInfo> soundInfos = new List<SoundInfo>(sounds.sounds);
			soundInfos.Add(new SoundInfo { name = "WikiTap", clip = Host.Sound("WikiTap", 0.4f) });
			sounds.sounds = soundInfos.ToArray();

			// The open button is a child of uiRoot, not of the page, so it stays reachable while
			// the page is hidden.
			City2UIButton open = Button(Host.MakeBox("EncyclopediaButton", uiRoot, new Vector3(-3.4f, 4.2f, 0), new Vector3(1, 1, 0.2f), "UI"));
			Host.Set(open, "type", ButtonType);
			Wire(open, manager.Open);
			Wire(page.transform.Find("CloseButton").GetComponent<City2UIButton>(), manager.Close);
		}

		/// <summary>
		/// The recipe: the result's slot, "=", the four second rows (one, three, two by two, two by
		/// three), "+", the element after "+" or after "=", and beside it the animal view.
		/// </summary>
		static EncyclopediaCombination Combination(Transform page, Transform uiRoot, List<BuildingType> buildingTypes, List<ElementType> elementTypes, Material single)
		{
			GameObject go = Host.Make("Combination", page, 0, -2);
			// Every row of the recipe is centred on its own x. All the second rows share x -1.4
			// and sit on top of one another; the layout component picks among them.
			Transform firstBuild = Slots("FirstBuild", go.transform, -4, 1, 1, 0);
			Transform equal = Icon("EqualIcon", go.transform, -2.8f);
			Transform secondOne = Slots("SecondOne", go.transform, -1.4f, 1, 1, 0);
			// Spacing 0.9 with three columns places slots at x -0.9, 0 and 0.9. Two rows add y
			// 0.45 and -0.45.
			Transform secondOneThree = Slots("SecondOneThree", go.transform, -1.4f, 3, 1, 0.9f);
			Transform secondTwoTwo = Slots("SecondTwoTwo", go.transform, -1.4f, 2, 2, 0.9f);
			Transform secondTwoThree = Slots("SecondTwoThree", go.transform, -1.4f, 3, 2, 0.9f);
			Transform add = Icon("AddIcon", go.transform, 0.4f);
			// Both element places hold an icon for every element type, built from the same list,
			// so their EncyclopediaElement arrays line up entry by entry.
			Transform elementAdd = Elements("ElementAdd", go.transform, 1.6f, elementTypes);
			Transform elementEqual = Elements("ElementEqual", go.transform, -1.4f, elementTypes);

			List<EncyclopediaBuilding> models = new List<EncyclopediaBuilding>();
			foreach (BuildingType type in buildingTypes)
			{
				// These models are separate prefab assets, not children of the page. They are in
				// buildingTypes order, the same order as the row entries.
				models.Add(BuildingEntry(EngineHost.CreatePrefab("Encyclopedia_" + type), type, single));
			}
			GameObject flyBackground = EngineHost.CreatePrefab("FlyIconBG");
			Host.Make("Particles", flyBackground.transform).AddComponent<ParticleSystem>();
			GameObject confetti = EngineHost.CreatePrefab("FX_Confetti");
			Host.Make("Particles", confetti.transform).AddComponent<ParticleSystem>();

			GameObject animalView = Host.Make("AnimalView", page, 0, -2);
			Transform animalPos = Host.Make("AnimalPos", animalView.transform, -4, 0).transform;
			Icon("EqualIcon", animalView.transform, -2.8f);
			// A 1-by-1 Slots row has exactly one child, so GetChild(0) is that slot. It serves as
			// the container for one unlocked building.
			Transform[] animalContainers = { Slots("Unlock0", animalView.transform, -1.4f, 1, 1, 0).GetChild(0), Slots("Unlock1", animalView.transform, 0.4f, 1, 1, 0).GetChild(0) };
			// The animal view is inactive from the start, while the building recipe shows by
			// default.
			animalView.SetActive(false);

			EncyclopediaCombination combination = go.AddComponent<EncyclopediaCombination>();
			Host.Set(combination, "flyBuilingIconBG", flyBackground);
			Host.Set(combination, "flyAim", Host.Make("FlyAim", uiRoot, -4.6f, 4.2f).transform);
			Host.Set(combination, "firstBuild", firstBuild);
			Host.Set(combination, "sencondBuildOne", secondOne);
			Host.Set(combination, "sencondBuildOneThree", secondOneThree);
			Host.Set(combination, "sencondBuildTwoTwo", secondTwoTwo);
			Host.Set(combination, "sencondBuildThreeThree", secondTwoThree);
			combination.normalBGColor = Color.white;
			combination.lockedBGColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			Host.Set(combination, "goAdd", add.gameObject);
			Host.Set(combination, "goElementAdd", elementAdd.gameObject);
			Host.Set(combination, "goElementEqual", elementEqual.gameObject);
			Host.Set(combination, "elementsAdd", elementAdd.GetComponentsInChildren<EncyclopediaElement>());
			Host.Set(combination, "elementsEqual", elementEqual.GetComponentsInChildren<EncyclopediaElement>());
			Host.Set(combination, "buildingModels", models.ToArray());
			Host.Set(combination, "singleColorMaterial", single);
			Host.Set(combination, "fxConfetti", confetti);
			combination.combinationAnimal = animalView.transform;
			combination.combinationAnimalPos = animalPos;
			combination.combinationAnimalContainers = animalContainers;

			EncyclopediaCombinationAnimation animation = go.AddComponent<EncyclopediaCombinationAnimation>();
			Host.Set(animation, "firstPos", firstBuild);
			Host.Set(animation, "secondOne", secondOne);
			Host.Set(animation, "secondOneThree", secondOneThree);
			Host.Set(animation, "secondTwoTwo", secondTwoTwo);
			Host.Set(animation, "secondTwoThree", secondTwoThree);
			Host.Set(animation, "equalElement", elementEqual);
			Host.Set(animation, "addElement", elementAdd);

			// Rows ordered as CombinationLayOut: one, one by three, two by two, two by three.
			EncyclopediaCombinationLayOut layOut = go.AddComponent<EncyclopediaCombinationLayOut>();
			Host.Set(layOut, "addIcon", add);
			Host.Set(layOut, "equalIcon", equal);
			// Each array has one value per layout, in the four-layout order of the comment above.
			Host.Set(layOut, "equalIconPosX", new float[] { -2.8f, -2.8f, -2.8f, -2.8f });
			Host.Set(layOut, "addIconPosX", new float[] { 0.2f, 0.6f, 0.2f, 0.6f });
			Host.Set(layOut, "combinationPosX", new float[] { 1, 0.6f, 0.8f, 0.6f });
			Host.Set(layOut, "combinationPoxXFull", 0f);
			return combination;
		}

		/// <summary>Slots of a recipe row, columns by rows, each with its background and its locked placeholder.</summary>
		static Transform Slots(string name, Transform parent, float x, int columns, int rows, float spacing)
		{
			GameObject row = Host.Make(name, parent, x);
			for (int j = 0; j < rows; j++)
			{
				for (int i = 0; i < columns; i++)
				{
					// A slot's offset is centred on the row. Column i sits at (i - (columns - 1) /
					// 2) × spacing and row j at ((rows - 1) / 2 - j) × spacing, so 2 by 2 at 0.9
					// gives ±0.45 on both axes.
					GameObject slot = Host.Make("Slot", row.transform, (i - (columns - 1) / 2f) * spacing, ((rows - 1) / 2f - j) * spacing);
					GameObject bg = Host.Make("bg", slot.transform, 0, 0, 0.1f);
					SpriteOn(Host.Make("Wikipedia interface_Normal_01", bg.transform), "Wikipedia interface_Normal_01");
					// The building sprite starts hidden, leaving the normal background visible in
					// each slot.
					SpriteOn(Host.Make("Wikipedia interface_Building", bg.transform), "Wikipedia interface_Building").gameObject.SetActive(false);
				}
			}
			return row.transform;
		}

		/// <summary>An element's place: its background, the lock shown while the result is locked, and an icon per element.</summary>
		static Transform Elements(string name, Transform parent, float x, List<ElementType> elementTypes)
		{
			GameObject place = Host.Make(name, parent, x);
			// The background sits 0.1 behind the lock and the icons, as the slot backgrounds do.
			SpriteOn(Host.Make("bg", place.transform, 0, 0, 0.1f), "Element_BG");
			SpriteOn(Host.Make("lock", place.transform), "Lock");
			foreach (ElementType type in elementTypes)
			{
				GameObject element = Host.Make("Element_" + type, place.transform);
				SpriteOn(element, type.ToString());
				// The icon's EncyclopediaElement is tagged with its type, which is how the recipe
				// finds the icon for an element.
				element.AddComponent<EncyclopediaElement>().elementType = type;
			}
			return place.transform;
		}

		/// <summary>A building's entry: a box that takes touches and a model that takes the materials.</summary>
		static EncyclopediaBuilding BuildingEntry(GameObject go, BuildingType type, Material material)
		{
			go.layer = UILayer;
			// The box matches the 1.2 × 1.2 × 0.2 boxes of the animal entries, so both kinds of
			// entry take touches over the same area.
			go.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1.2f, 0.2f);
			Model(go.transform, material);
			EncyclopediaBuilding building = go.AddComponent<EncyclopediaBuilding>();
			building.buildingType = type;
			return building;
		}

		static void Model(Transform parent, Material material)
		{
			GameObject model = Host.Make("Model", parent);
			model.layer = UILayer;
			model.AddComponent<MeshRenderer>().sharedMaterial = material;
		}

		static City2UIButton Button(GameObject go)
		{
			// The icon's sprite takes the button object's name, so the button must be named before
			// this call.
			SpriteOn(Host.Make("Icon", go.transform), go.name);
			go.AddComponent<DPRaycastReceiver>();
			City2UIButton button = go.AddComponent<City2UIButton>();
			go.AddComponent<City2UIButtonHelper>();
			return button;
		}

		/// <summary>The button's inspector event, calling the action as the scene file's persistent call does.</summary>
		static void Wire(City2UIButton button, UnityAction action)
		{
			UnityEvent onTap = new UnityEvent();
			// AddPersistentListener stores the manager and method as a serialized persistent call
			// rather than a runtime delegate. The link therefore stays in the saved scene. The
			// action's target must be a UnityEngine.Object, as the manager is.
			UnityEventTools.AddPersistentListener(onTap, action);
			Host.Set(button.GetComponent<City2UIButtonHelper>(), "OnUIButtonTonchHandler", onTap);
		}

		static Transform Icon(string name, Transform parent, float x)
		{
			GameObject go = Host.Make(name, parent, x);
			SpriteOn(go, name);
			return go.transform;
		}

		static SpriteRenderer SpriteOn(GameObject go, string sprite)
		{
			// Every sprite is put on the layer the encyclopedia camera culls for.
			go.layer = UILayer;
			SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
			renderer.sprite = MakeSprite(sprite);
			return renderer;
		}

		static Sprite MakeSprite(string name)
		{
			// Each sprite uses a fresh 4×4 texture with the pivot at its centre. At the default
			// 100 pixels per unit, it is 0.04 units wide.
			Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			return sprite;
		}

		static Material NewMaterial(string name)
		{
			Material material = new Material(Shader.Find("Standard"));
			material.name = name;
			return material;
		}

		static int UILayer
		{
			// The layer is looked up by name on every access, not cached.
			get { return LayerMask.NameToLayer("UI"); }
		}
	}
}
