/*
 * Register builds the town-item and music-player prefabs right away, but hands the title and
 * loader scenes over as builder methods that run only when those scenes are built. The title
 * builder splits rendering by layer 5: the scene camera leaves it out and an orthographic UI
 * camera draws only it. It creates three manager components, wires their handlers to box buttons
 * through persistent UnityEvents, and fills their fields by name through Host.Set. The town-item
 * prefab is kept in a static field, so Register must run before any title scene is built. The
 * loader builder assembles animations whose named events drive the Loader and the extra building
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using ZenvoRix;

namespace Example
{
	/// <summary>
	/// The title scene (title screen and town selection, one above the other), the loader scene
	/// "City2Loader" with its loading screen, and the music player prefab.
	/// </summary>
	public static class TitleScenes
	{
		/// <summary>
		/// Set once in Register and shared with every title scene built afterwards.
		/// </summary>
		static GameObject mapItemPrefab;

		public static void Register()
		{
			mapItemPrefab = MakeMapItemPrefab();
			EngineHost.RegisterAsset("Prefabs/MusicPlayer", MakeMusicPlayer());
			// Only the builder is passed here; BuildTitle runs later, when the scene itself is
			// built.
			EngineHost.RegisterScene(Host.TitleSceneName, BuildTitle);
			EngineHost.RegisterScene("City2Loader", BuildLoader);
		}

		static void BuildTitle()
		{
			GameObject sceneCamera = Host.Make("Main Camera", null, 0, 10, -20);
			sceneCamera.tag = "MainCamera";
			// Everything except layer 5, which belongs to the UI camera alone.
			sceneCamera.AddComponent<Camera>().cullingMask = ~(1 << 5);

			GameObject ui = Host.Make("UI");
			GameObject uiCameraObject = Host.Make("UICamera", ui.transform, 0, 0, -10);
			Camera uiCamera = uiCameraObject.AddComponent<Camera>();
			uiCamera.orthographic = true;
			// Depth 1 places the UI camera's view over that of the scene camera.
			uiCamera.depth = 1;
			uiCamera.cullingMask = 1 << 5;
			uiCameraObject.AddComponent<DPRaycastCamera>();

			SplashScreenManager manager = Host.Make("SplashScreenManager").AddComponent<SplashScreenManager>();
			MapSelectionManager mapSelection = Host.Make("MapSelectionManager").AddComponent<MapSelectionManager>();
			MapSelectionPageControl pageControl = Host.Make("MapSelectionPageControl").AddComponent<MapSelectionPageControl>();

			// The title: the logo, with one logo per language, and the start button.
			GameObject startUI = Host.Make("StartUI", ui.transform);
			GameObject logo = Host.Make("Logo", startUI.transform, 0, 2);
			List<Transform> logoLanguages = new List<Transform>();
			// Each language logo starts hidden; the manager receives the first one, English, as
			// the current logo.
			foreach (string language in new[] { "English", "Chinese" })
			{
				GameObject logoLanguage = Host.Make(language, logo.transform);
				Host.Make("LOGO_2", logoLanguage.transform);
				logoLanguage.SetActive(false);
				logoLanguages.Add(logoLanguage.transform);
			}
			GameObject btnStart = Button("BtnStart", startUI.transform, 0, -2.5f, 3, 1.2f, manager.BtnStartClick);

			// The town selection, put at the raised camera's height by the manager.
			GameObject mapUI = Host.Make("MapUI", ui.transform);
			GameObject btnBack = Button("BtnBack", mapUI.transform, -5.5f, 4, 1, 1, manager.BtnBackClick);
			// Places the back button at 8% across and 90% up the UI camera's view; with fitOnAwake
			// off, it is fitted only when the manager, which holds it in autoFitScreens, calls for
			// it.
			AutoFitScreen backFit = btnBack.AddComponent<AutoFitScreen>();
			Host.Set(backFit, "positionInView", new Vector2(0.08f, 0.9f));
			Host.Set(backFit, "overrideCamera", uiCamera);
			Host.Set(backFit, "fitOnAwake", false);
			GameObject btnAdd = Button("BtnAdd", mapUI.transform, 3.5f, 4, 1, 1, mapSelection.BtnAddMapClick);
			GameObject btnRemove = Button("BtnRemoveMode", mapUI.transform, 5.5f, 4, 1, 1, mapSelection.BtnRemoveClick);
			GameObject arrowLeft = Button("ArrowLeft", mapUI.transform, -5.9f, -0.5f, 0.8f, 1.5f, pageControl.PageLeftClick);
			GameObject arrowRight = Button("ArrowRight", mapUI.transform, 5.9f, -0.5f, 0.8f, 1.5f, pageControl.PageRightClick);

			// The pages scroll under a swipe area, which also ends the delete mode when tapped.
			GameObject swipe = Button("Swipe", mapUI.transform, 0, -0.5f, 13, 7, mapSelection.ClearRemoveState);
			// Moves the swipe area 1 unit further along z than the buttons at z 0, behind them as
			// seen from the UI camera at z -10, so taps on arrows and buttons reach those buttons
			// first.
			swipe.transform.localPosition += new Vector3(0, 0, 1);
			GameObject pages = Host.Make("Pages", mapUI.transform);
			DPScrollView scrollView = swipe.AddComponent<DPScrollView>();
			Host.Set(scrollView, "targetCamera", uiCamera);
			Host.Set(scrollView, "scrollTargetTransform", pages.transform);
			// The bounds hang on mapUI and stay put, while the content borders hang on Pages and
			// move with the scroll.
			scrollView.bound1 = Host.Make("Bound1", mapUI.transform, -6, -0.5f).transform;
			scrollView.bound2 = Host.Make("Bound2", mapUI.transform, 6, -0.5f).transform;
			scrollView.contentBorder1 = Host.Make("ContentBorder1", pages.transform, -6, -0.5f).transform;
			scrollView.contentBorder2 = Host.Make("ContentBorder2", pages.transform, 6, -0.5f).transform;
			Transform[] pageTransforms = new Transform[2];
			List<Transform> slots = new List<Transform>();
			for (int page = 0; page < pageTransforms.Length; page++)
			{
				// The pages are 12 units apart: Page0 at x 0 and Page1 at x 12.
				pageTransforms[page] = Host.Make("Page" + page, pages.transform, page * 12).transform;
				for (int i = 0; i < 6; i++)
				{
					// i % 3 picks the column (x -3.5, 0 or 3.5) and i < 3 picks the row (y 1.2 or
					// -2.2); slots are numbered across pages, so Slot0 to Slot5 sit on Page0,
					// Slot6 to Slot11 on Page1, and 12 in all go to mapItemPos.
					slots.Add(Host.Make("Slot" + slots.Count, pageTransforms[page], -3.5f + 3.5f * (i % 3), i < 3 ? 1.2f : -2.2f).transform);
				}
			}

			GameObject dots = Host.Make("Dots", mapUI.transform, 0, -4.3f);
			MapSelectionDots mapSelectionDots = dots.AddComponent<MapSelectionDots>();
			SpriteRenderer[] dotRenderers = new SpriteRenderer[2];
			for (int i = 0; i < dotRenderers.Length; i++)
			{
				// One dot per page, 0.4 apart.
				dotRenderers[i] = Host.Make("Dot" + i, dots.transform, 0.4f * i).AddComponent<SpriteRenderer>();
			}
			Host.Set(mapSelectionDots, "dots", dotRenderers);
			Host.Set(mapSelectionDots, "colorSelect", Color.white);
			Host.Set(mapSelectionDots, "colorNomal", new Color(1, 1, 1, 0.4f));

			Host.Set(pageControl, "pages", pageTransforms);
			Host.Set(pageControl, "arrowLeft", arrowLeft.transform);
			Host.Set(pageControl, "arrowRight", arrowRight.transform);
			Host.Set(pageControl, "pageContainer", pages.transform);
			Host.Set(pageControl, "mapSelectionDots", mapSelectionDots);
			Host.Set(pageControl, "mapSelectionSwipe", scrollView);

			Host.Set(mapSelection, "mapSelectionDots", mapSelectionDots);
			Host.Set(mapSelection, "mapItemPrefab", mapItemPrefab);
			Host.Set(mapSelection, "mapItemPos", slots.ToArray());
			Host.Set(mapSelection, "mapSelectionPageControl", pageControl);
			Host.Set(mapSelection, "city2MapInfo", new City2MapInfo());
			Host.Set(mapSelection, "dpScrollView", scrollView);
			Host.Set(mapSelection, "addButton", btnAdd.transform);
			Host.Set(mapSelection, "removeButton", btnRemove.transform);
			Host.Set(mapSelection, "soundPlayer", Sounds("MapSounds", "Delete", "Plus", "Select"));

			// Each Vector2 holds two y heights for a camera: the scene camera's 10 and 30, and the
			// UI camera's 0 and 20.
			Host.Set(manager, "sceneCameraY", new Vector2(10, 30));
			Host.Set(manager, "uiCameraY", new Vector2(0, 20));
			Host.Set(manager, "sceneCameraName", sceneCamera.name);
			Host.Set(manager, "uiCamera", uiCameraObject.transform);
			Host.Set(manager, "logo", logo.transform);
			Host.Set(manager, "logoLanguages", logoLanguages.ToArray());
			Host.Set(manager, "currentLogoLanguage", logoLanguages[0]);
			Host.Set(manager, "btnStart", btnStart.transform);
			Host.Set(manager, "mapUI", mapUI.transform);
			Host.Set(manager, "startUI", startUI.transform);
			Host.Set(manager, "mapSelectionManager", mapSelection);
			Host.Set(manager, "autoFitScreens", new[] { backFit });
			GameObject testModeTool = Host.Make("TestModeTool");
			Host.Set(manager, "testModeTool", testModeTool);
			Shader tileShader = Shader.Find("Particles/Additive");
			Host.Set(manager, "tileMaterial", new[] { new Material(tileShader) });
			Host.Set(manager, "splashScreenTileMaterial", new Material(tileShader));
			Host.Set(manager, "splashScreenTileMaterialShader", Shader.Find("Unlit/Texture"));
			Host.Set(manager, "soundPlayer", Sounds("TitleSounds", "Play"));

			// A null root puts the title scenery at the top level of the scene.
			TitleAnimals.Add(null);
		}

		/// <summary>
		/// A town of the selection: tapped it opens the town; in delete mode its ready button, then its
		/// remove button, deletes it.
		/// </summary>
		static GameObject MakeMapItemPrefab()
		{
			GameObject item = EngineHost.CreatePrefab("MapItem");
			// Layer 5 puts the item under the UI camera along with the buttons.
			item.layer = 5;
			// At 3 by 2.8, neighbouring items do not overlap: the slots are 3.5 apart across and
			// 3.4 apart between rows.
			item.AddComponent<BoxCollider>().size = new Vector3(3, 2.8f, 1);
			DPRaycastReceiver receiver = item.AddComponent<DPRaycastReceiver>();
			MapSelectionItem mapItem = item.AddComponent<MapSelectionItem>();
			AddTap(item, mapItem.SelectMap);
			DPScrollViewChild scrollChild = item.AddComponent<DPScrollViewChild>();
			// The scroll child and the map item are linked both ways here, with the same receiver,
			// so they need no lookup.
			scrollChild.dpRaycastReceiver = receiver;
			mapItem.dpScrollViewChild = scrollChild;

			GameObject screenShot = Host.Make("ScreenShot", item.transform);
			GameObject removeGroup = Host.Make("RemoveGroup", item.transform, 0, 0, -0.5f);
			GameObject deleteDark = Host.Make("DeleteDark", removeGroup.transform, 0, 0, 0.5f);
			// The ready and remove buttons share one spot and size, and both start hidden because
			// RemoveGroup is switched off below.
			GameObject btnReady = Button("BtnReady", removeGroup.transform, 1.2f, 1.1f, 0.8f, 0.8f, mapItem.BtnReadyClick);
			GameObject btnRemove = Button("BtnRemove", removeGroup.transform, 1.2f, 1.1f, 0.8f, 0.8f, mapItem.Remove);
			deleteDark.SetActive(false);
			removeGroup.SetActive(false);

			// A 2 by 2 texture gives a sprite with a centred pivot that spans the whole texture,
			// used as the default picture.
			Texture2D texture = new Texture2D(2, 2);
			Host.Set(mapItem, "defaultSprite", Sprite.Create(texture, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f)));
			Host.Set(mapItem, "screenShot", screenShot.AddComponent<SpriteRenderer>());
			Host.Set(mapItem, "deleteDark", deleteDark.AddComponent<SpriteRenderer>());
			Host.Set(mapItem, "btnReady", btnReady.transform);
			Host.Set(mapItem, "btnRemove", btnRemove.transform);
			return item;
		}

		/// <summary>The five background tracks, looping, on the music player that City2MusicPlayer keeps.</summary>
		static GameObject MakeMusicPlayer()
		{
			GameObject musicPlayer = EngineHost.CreatePrefab("MusicPlayer");
			MusicSoundPlayer player = musicPlayer.AddComponent<MusicSoundPlayer>();
			player.isMusic = true;
			List<SoundInfo> tracks = new List<SoundInfo>();
			foreach (string track in new[] { "BGM_SplashScreen", "BGM_BM_Day", "BGM_BM_Night", "BGM_RPM_Day", "BGM_RPM_Night" })
			{
				// Each track is a 120-second looping clip.
				tracks.Add(new SoundInfo { name = track, clip = Host.Sound(track, 120), loop = true });
			}
			player.sounds = tracks.ToArray();
			return musicPlayer;
		}

		/// <summary>
		/// The loading screen: its animation comes in, holds while the level loads (the Loader sets its
		/// speed to 0 at OnAnimatedIn) and goes out; a random building with its elements shows meanwhile.
		/// </summary>
		static void BuildLoader()
		{
			GameObject loader = Host.Make("Loader");
			Animation animation = loader.AddComponent<Animation>();
			// Turned off so the clip starts only when played, not on its own.
			animation.playAutomatically = false;
			// The 2-second clip fires OnAnimatedIn at 0.8 s, OnStartAnimatedOut at 1 s and
			// OnAnimatedOut at its end.
			animation.clip = Host.Clip("LoadingScreen", 2f, (0.8f, "OnAnimatedIn"), (1f, "OnStartAnimatedOut"), (2f, "OnAnimatedOut"));
			loader.AddComponent<Loader>();

			GameObject extra = Host.Make("ExtraAnimation", loader.transform);
			Animation extraAnimation = extra.AddComponent<Animation>();
			extraAnimation.playAutomatically = false;
			// Each clip is added under the name that the animation pair below refers to.
			extraAnimation.AddClip(Host.Clip("HouseIn", 1f, (0.1f, "PlayParticle")), "HouseIn");
			extraAnimation.AddClip(Host.Clip("HouseOut", 0.8f, (0.7f, "StopParticle")), "HouseOut");
			LoadingScreenExtraAnimation extraScreen = extra.AddComponent<LoadingScreenExtraAnimation>();
			Host.Set(extraScreen, "particleSystem", Host.Make("Particles", extra.transform).AddComponent<ParticleSystem>());

			GameObject buildings = Host.Make("Buildings", extra.transform);
			LoadingBuilding(buildings.transform, "House", ElementType.Civic, ElementType.Water);
			LoadingBuilding(buildings.transform, "Station", ElementType.Transport);
			Host.Set(extraScreen, "buildingsParent", buildings.transform);
			// The component's own list is appended to rather than replaced.
			List<Transform> elementParents = (List<Transform>)Host.Get(extraScreen, "elementParents");
			// Two element groups: Civic with Transport, and Water alone.
			elementParents.Add(LoadingElements(extra.transform, "Elements0", ElementType.Civic, ElementType.Transport));
			elementParents.Add(LoadingElements(extra.transform, "Elements1", ElementType.Water));

			// AnimationPair is a non-public nested type, so it is reached through reflection, and
			// CreateInstance is allowed a non-public constructor.
			System.Type pairType = typeof(LoadingScreenExtraAnimation).GetNestedType("AnimationPair", BindingFlags.NonPublic);
			object pair = System.Activator.CreateInstance(pairType, true);
			// Pairs the in clip with the out clip, in that order.
			pairType.GetField("animName").SetValue(pair, new[] { "HouseIn", "HouseOut" });
			((IList)Host.Get(extraScreen, "animationsNamePair")).Add(pair);
		}

		static void LoadingBuilding(Transform parent, string name, params ElementType[] combination)
		{
			GameObject building = Host.Make(name, parent);
			((List<ElementType>)Host.Get(building.AddComponent<LoadingScreenBuilding>(), "combinationElements")).AddRange(combination);
			// The buildings start hidden, like the elements below.
			building.SetActive(false);
		}

		static Transform LoadingElements(Transform parent, string name, params ElementType[] types)
		{
			GameObject elements = Host.Make(name, parent);
			foreach (ElementType type in types)
			{
				GameObject element = Host.Make(type.ToString(), elements.transform);
				Host.Set(element.AddComponent<LoadingScreenElement>(), "elementType", type);
				element.SetActive(false);
			}
			return elements.transform;
		}

		/// <summary>A SoundPlayer holding a short silent sound of each name.</summary>
		static SoundPlayer Sounds(string name, params string[] soundNames)
		{
			SoundPlayer player = Host.Make(name).AddComponent<SoundPlayer>();
			List<SoundInfo> sounds = new List<SoundInfo>();
			foreach (string soundName in soundNames)
			{
				// Each sound is half a second long.
				sounds.Add(new SoundInfo { name = soundName, clip = Host.Sound(soundName, 0.5f) });
			}
			player.sounds = sounds.ToArray();
			return player;
		}

		/// <summary>A button on the UI layer whose tap calls the handler, wired as the inspector would.</summary>
		static GameObject Button(string name, Transform parent, float x, float y, float width, float height, UnityAction handler)
		{
			// The last argument gives the box the UI layer.
			GameObject button = Host.MakeBox(name, parent, new Vector3(x, y, 0), new Vector3(width, height, 1), "UI");
			button.AddComponent<DPRaycastReceiver>();
			AddTap(button, handler);
			return button;
		}

		static void AddTap(GameObject button, UnityAction handler)
		{
			button.AddComponent<City2UIButton>();
			UnityEvent onTap = new UnityEvent();
			// AddPersistentListener stores the handler as a persistent call, the form inspector
			// wiring takes, rather than a runtime listener; each button gets its own UnityEvent.
			UnityEventTools.AddPersistentListener(onTap, handler);
			Host.Set(button.AddComponent<City2UIButtonHelper>(), "OnUIButtonTonchHandler", onTap);
		}
	}
}
