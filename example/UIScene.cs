/*
 * Builds the "City2UI" scene when its registered builder runs: a City2UI root, an orthographic UI
 * camera culled to City2Layer.UI, the home and back buttons, the Main panel with its rotate and
 * time buttons, two bottom panels sharing a tab bar, one button and one sound per element of the
 * core combination table, the tutorial panels and the encyclopedia. Each button is a UI-layer box
 * with a DPRaycastReceiver and an "Icon" child, and every sprite is a blank placeholder told apart
 * only by its name. The element and animal panels are linked to each other, and the tab bar reads
 * their "Top" children, so both panels are made before either step.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

namespace Example
{
	/// <summary>
	/// The "City2UI" scene, loaded over the town: City2UI at its root, the UI camera first under it,
	/// the Main, Element and Animal panels, the Back, Home, rotate and Time buttons, the tabs of the
	/// bottom panels, the UI sounds, the path FlyToEncyclopedia looks for, and the encyclopedia. The
	/// UI camera shows about 13.3 x 10 units around the root; the root stands far from the town, out
	/// of its camera's reach.
	/// </summary>
	public static class UIScene
	{
		public const string SceneName = "City2UI";

		static readonly Vector3 rootPosition = new Vector3(5000, 5000, 5000);

		public static void Register()
		{
			EngineHost.RegisterScene(SceneName, Build);
		}

		static void Build()
		{
			GameObject root = Host.Make("City2UI", null, rootPosition.x, rootPosition.y, rootPosition.z);
			City2UI ui = root.AddComponent<City2UI>();

			// Sitting 10 units in front of the root, with near 0.3 and far 20, the camera sees
			// root-space depths from -9.7 to 10, which takes in the tutorial mask at -5 and the
			// colour icons at -0.1.
			GameObject cameraObject = Host.Make("UICamera", root.transform, 0, 0, -10);
			Camera uiCamera = cameraObject.AddComponent<Camera>();
			uiCamera.orthographic = true;
			// A half-height of 5 gives a view 10 tall; at 4:3 that is about ±6.67 by ±5, so
			// buttons at x ±5.8 and y 4.2 sit just inside the corners.
			uiCamera.orthographicSize = 5;
			uiCamera.nearClipPlane = 0.3f;
			uiCamera.farClipPlane = 20;
			// A higher depth renders after the town camera, so the UI is drawn over it.
			uiCamera.depth = 10;
			uiCamera.cullingMask = City2Layer.UI;
			cameraObject.AddComponent<DPRaycastCamera>();

			// Home, with the encyclopedia label FlyToEncyclopedia lights up.
			GameObject homeButtons = Host.Make("Buttons", Host.Make("HomeButtonPanel", root.transform).transform);
			Button<City2UIButton>("Home", homeButtons.transform, -5.8f, 4.2f, UIButtonType.Home);
			Host.Make("Button_Light", Host.Make("BM_HomeLabel_01", homeButtons.transform, -4.6f, 4.2f).transform);
			Button<City2UIButton>("Back", root.transform, -5.8f, 2.8f, UIButtonType.Back);

			// The Main panel slides up off the screen when moved out.
			UIPanel mainPanel = Host.Make("Main", root.transform).AddComponent<UIPanel>();
			Host.Set(mainPanel, "type", UIPanelType.Main);
			Host.Set(mainPanel, "moveOutOffset", new Vector3(0, 3, 0));
			Host.Set(Button<City2UITouchingButton>("LeftRotate", mainPanel.transform, 3.4f, 4.2f, UIButtonType.LeftRotate), "toucingSprite", MakeSprite("RotateHeld"));
			Host.Set(Button<City2UITouchingButton>("RightRotate", mainPanel.transform, 4.6f, 4.2f, UIButtonType.RightRotate), "toucingSprite", MakeSprite("RotateHeld"));
			// Its dial shows the sun on top by day and the moon on top by night.
			UITimeButton timeButton = Button<UITimeButton>("Time", mainPanel.transform, 5.8f, 4.2f, UIButtonType.Time);
			// This finds the "Icon" child that Button made through Icon(), so the dial turns the
			// icon with its sun at +0.3 and its moon at -0.3.
			Transform dial = timeButton.transform.Find("Icon");
			Host.Make("Sun", dial, 0, 0.3f).AddComponent<SpriteRenderer>().sprite = MakeSprite("Sun");
			Host.Make("Moon", dial, 0, -0.3f).AddComponent<SpriteRenderer>().sprite = MakeSprite("Moon");
			Host.Set(timeButton, "dial", dial);

			// The bottom panels rest below the screen with only their tab showing, and move up by 2.
			GameObject tabs = Host.Make("ElementAndAnimalTab", root.transform, 0, -4.6f);
			SpriteRenderer elementTab = Tab("ElementTab", tabs.transform, -5.8f);
			SpriteRenderer animalTab = Tab("AnimalTab", tabs.transform, -4.6f);

			UIAnimalsPanel animalPanel = BottomPanel<UIAnimalsPanel>("Animal", root.transform, UIPanelType.Animal, animalTab);
			Host.Set(animalPanel, "animalNumSpriteRenderer", Host.Make("AnimalNum", animalPanel.transform, 5.8f, 0).AddComponent<SpriteRenderer>());
			GameObject bar = Host.MakeBox("AnimalBar", animalPanel.transform, Vector3.zero, new Vector3(10, 1.2f, 0.2f), "UI");
			UIAnimalsBar animalsBar = bar.AddComponent<UIAnimalsBar>();
			GameObject areaChecker = Host.MakeBox("AreaChecker", bar.transform, Vector3.zero, new Vector3(10, 1.2f, 0.2f));
			Host.Set(animalsBar, "areaChecker", areaChecker.AddComponent<RPMAreaChecker>());
			ui.UIAnimalParent = Host.Make("UIAnimalParent", bar.transform, -4, 0, -1).transform;

			// The element panel is made after the animal panel so that the two can be given
			// references to each other.
			UIElementPanel elementPanel = BottomPanel<UIElementPanel>("Element", root.transform, UIPanelType.Element, elementTab);
			Host.Set(elementPanel, "animalPanel", animalPanel);
			Host.Set(animalPanel, "elementPanel", elementPanel);
			// The same element list feeds the sound loop below, so each button type has a sound
			// with the same name.
			foreach (ElementType type in PaletteElements())
			{
				ElementButton(type, elementPanel.transform, uiCamera);
			}

			// The order of the references follows the tabs: element first, then animal.
			Host.Set(tabs.AddComponent<ElementAndAnimalTab>(), "positionReferences", new Transform[] { elementPanel.transform.Find("Top"), animalPanel.transform.Find("Top") });

			GameObject rotationPanel = Host.Make("TutorialRotationPanel", root.transform);
			Host.Set(ui, "tutorialRotationPanel", rotationPanel.AddComponent<TutorialRotationPanel>());
			rotationPanel.SetActive(false);
			TutorialScene.AddPanel(root.transform);

			GameObject soundObject = Host.Make("UISoundPlayer", root.transform);
			SoundPlayer soundPlayer = soundObject.AddComponent<SoundPlayer>();
			List<SoundInfo> sounds = new List<SoundInfo> { new SoundInfo { name = "Select", clip = Host.Sound("Select", 0.3f) } };
			foreach (ElementType type in PaletteElements())
			{
				sounds.Add(new SoundInfo { name = type.ToString(), clip = Host.Sound(type.ToString(), 0.5f) });
			}
			soundPlayer.sounds = sounds.ToArray();
			soundObject.AddComponent<UISoundPlayer>();

			EncyclopediaScene.AddTo(root.transform);
		}

		/// <summary>The elements of the combination table, in the enum's order.</summary>
		static List<ElementType> PaletteElements()
		{
			List<ElementType> types = new List<ElementType>();
			// This keeps each distinct NewElementType once; for example, terms producing Water,
			// Rock and Water give the list Water, Rock.
			foreach (CombinationTerm term in new CombinationTableReader().ReadCombinationTable(CombinationTableType.Core).Table)
			{
				if (!types.Contains(term.NewElementType))
				{
					types.Add(term.NewElementType);
				}
			}
			// Sorting an enum list orders it by underlying value, so the palette order does not
			// depend on the table's row order.
			types.Sort();
			return types;
		}

		static T Button<T>(string name, Transform parent, float x, float y, UIButtonType type) where T : City2UIButton
		{
			GameObject go = Host.MakeBox(name, parent, new Vector3(x, y, 0), new Vector3(1, 1, 0.2f), "UI");
			Icon(go.transform, name);
			go.AddComponent<DPRaycastReceiver>();
			// The component Host.Set returns is handed back as T, so callers can keep configuring
			// it.
			return Host.Set(go.AddComponent<T>(), "type", type);
		}

		static SpriteRenderer Icon(Transform parent, string sprite)
		{
			GameObject icon = Host.Make("Icon", parent);
			// The icon takes its box's layer, so it falls under the same camera culling mask.
			icon.layer = parent.gameObject.layer;
			SpriteRenderer renderer = icon.AddComponent<SpriteRenderer>();
			renderer.sprite = MakeSprite(sprite);
			return renderer;
		}

		static SpriteRenderer Tab(string name, Transform parent, float x)
		{
			GameObject go = Host.MakeBox(name, parent, new Vector3(x, 0, 0), new Vector3(1, 0.6f, 0.2f), "UI");
			go.AddComponent<DPRaycastReceiver>();
			SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
			renderer.sprite = MakeSprite(name);
			return renderer;
		}

		/// <summary>A bottom panel at rest below the screen; its child "Top" marks its top edge for the tabs.</summary>
		static T BottomPanel<T>(string name, Transform parent, UIPanelType type, SpriteRenderer tab) where T : UIBottomPanel
		{
			// At y -6 the panel rests below the view; its Top at +1.4 is then at -4.6, level with
			// the tabs, and a move of 2 brings Top up to -2.6.
			GameObject go = Host.Make(name, parent, 0, -6);
			Host.Make("Top", go.transform, 0, 1.4f);
			T panel = go.AddComponent<T>();
			Host.Set(panel, "type", type);
			Host.Set(panel, "moveOutOffset", new Vector3(0, 2, 0));
			Host.Set(panel, "tabIconSpriteRenderer", tab);
			return panel;
		}

		static void ElementButton(ElementType type, Transform panel, Camera uiCamera)
		{
			string name = type.ToString();
			// All element buttons start at the panel's origin.
			GameObject go = Host.MakeBox("Element_" + name, panel, Vector3.zero, new Vector3(1, 1, 0.2f), "UI");
			go.AddComponent<DPRaycastReceiver>();
			AutoFitScreen fit = go.AddComponent<AutoFitScreen>();
			Host.Set(fit, "overrideCamera", uiCamera);
			Host.Set(fit, "fitOnAwake", false);

			GameObject scale = Host.Make("Scale", go.transform);
			SpriteRenderer background = Icon(scale.transform, name + "_Normal");
			// At -0.1 the colour icon is nearer the camera than the Scale icon, so it draws in
			// front.
			GameObject colour = Host.Make("Icon_Colour", go.transform, 0, 0, -0.1f);
			colour.AddComponent<SpriteRenderer>().sprite = MakeSprite(name);

			UIElementButton button = go.AddComponent<UIElementButton>();
			Host.Set(button, "type", type);
			Host.Set(button, "backGround", background);
			Host.Set(button, "element", MakeSprite(name + "_Element"));
			// "normal" is the same sprite Icon already put on the background, so the button can
			// return to it after showing "select".
			Host.Set(button, "normal", background.sprite);
			Host.Set(button, "select", MakeSprite(name + "_Select"));
			Host.Set(button, "label", MakeSprite(name + "_Label"));
			Host.Set(button, "scaleTransform", scale.transform);
		}

		static Sprite MakeSprite(string name)
		{
			// A blank 4x4 texture with a full rect and a centred pivot.
			Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			return sprite;
		}
	}
}
