using System;
using UnityEngine;
using ZenvoRix;

namespace Example
{
	/// <summary>
	/// The touch-input demo scenes that ZenvoRix's ExampleLoader names: "allexamples" (the examples'
	/// menu, an entry per example), one scene per example of the input code's drags, gestures and
	/// scroll list, and "backbutton" (the back button ExampleLoader lays over each example), plus
	/// "loader", the loading scene the Loader adds while it changes scenes.
	/// </summary>
	public static class DemoScenes
	{
		const int uiLayer = 5;
		const int mapLayer = 11;

		/// <summary>Each example's scene, as the menu lists it.</summary>
		static readonly (string name, Action build)[] examples =
		{
			("dragonplane", BuildDragOnPlane),
			("dragoncolliders", BuildDragOnColliders),
			("dragrotate", BuildDragRotate),
			("dragtospin", BuildDragToSpin),
			("swapgesture", BuildSwapGesture),
			("scrollview", BuildScrollList),
			("cityview", BuildCityView)
		};

		public static void Register()
		{
			EngineHost.RegisterScene("allexamples", BuildAllExamples);
			foreach ((string name, Action build) in examples)
			{
				EngineHost.RegisterScene(name, build);
			}
			EngineHost.RegisterScene("backbutton", BuildBackButton);
			// The Loader's default loading scene, used until City2Loader names its own.
			EngineHost.RegisterScene("loader", BuildLoader);
		}

		/// <summary>The `load` command: only the examples' menu, through ExampleLoader.</summary>
		public static void Load(string name)
		{
			if (name != "allexamples")
			{
				throw new ArgumentException("not the examples' menu: " + name + " (allexamples)");
			}
			ExampleLoader.LoadScene(name);
		}

		/// <summary>
		/// The examples' menu, seen by its UI camera: an entry per example, named as its scene, that
		/// a tap opens through ExampleLoader (which lays the back button over it).
		/// </summary>
		static void BuildAllExamples()
		{
			Host.Make("ExampleLoader").AddComponent<ExampleLoader>();

			GameObject camera = MakeCamera("MenuCamera", new Vector3(-100, 0, -10), Quaternion.identity, 1, 1 << uiLayer);
			camera.GetComponent<Camera>().orthographic = true;
			camera.GetComponent<Camera>().orthographicSize = 5;
			camera.AddComponent<DPRaycastCamera>();
			for (int i = 0; i < examples.Length; i++)
			{
				string scene = examples[i].name;
				GameObject entry = Host.MakeBox(scene, null, new Vector3(-100, 1.2f * (3 - i), 0), new Vector3(4, 1, 0.2f), "UI");
				entry.AddComponent<DPRaycastReceiver>().OnTouchAndRelease += hit => ExampleLoader.LoadScene(scene);
			}
		}

		/// <summary>Seen from above by the main camera, as every example but the scroll list and the city view.</summary>
		static void MakeMainCamera()
		{
			GameObject mainCamera = MakeCamera("Main Camera", new Vector3(0, 10, 0), Quaternion.Euler(90, 0, 0), 0, 1 << 0);
			mainCamera.tag = "MainCamera";
			mainCamera.GetComponent<Camera>().fieldOfView = 60;
			mainCamera.AddComponent<DPRaycastCamera>();
		}

		/// <summary>A floor with an object dragged on it.</summary>
		static void BuildDragOnPlane()
		{
			MakeMainCamera();
			// The drag object's AddDragOnPlaneOnRunTimeTest must start before the floor's
			// AddPlaneControllerOnRunTimeTest, which hands the floor to its DPDragOnPlane.
			GameObject floor = Host.MakeBox("Floor", null, Vector3.zero, new Vector3(16, 0.1f, 12));
			GameObject planeDragged = MakeTouchable("PlaneDragged", new Vector3(-4, 0, -3), new Vector3(1, 1, 1));
			planeDragged.AddComponent<Rigidbody>();
			planeDragged.AddComponent<AddDragOnPlaneOnRunTimeTest>().plane = floor;
			floor.AddComponent<AddPlaneControllerOnRunTimeTest>().dragObject = planeDragged;
		}

		/// <summary>A dome with an object dragged over it.</summary>
		static void BuildDragOnColliders()
		{
			MakeMainCamera();
			GameObject dome = Host.Make("Dome", null, 4, 0, -3);
			dome.AddComponent<SphereCollider>().radius = 1.5f;
			GameObject colliderDragged = MakeTouchable("ColliderDragged", new Vector3(4, 1.5f, -3), new Vector3(0.5f, 0.5f, 0.5f));
			colliderDragged.AddComponent<Rigidbody>();
			colliderDragged.AddComponent<AddDragOnCollidersOnRunTimeTest>().colliderToDrag = dome.GetComponent<Collider>();
		}

		/// <summary>A lever turned about its axis.</summary>
		static void BuildDragRotate()
		{
			MakeMainCamera();
			// The lever's collider is its handle, off the axis it turns about.
			GameObject lever = MakeTouchable("Lever", new Vector3(4, 0.5f, 1.5f), new Vector3(0.4f, 0.4f, 1.6f));
			lever.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0.8f);
			lever.AddComponent<Rigidbody>();
			lever.AddComponent<DPDragRotate>().axis = DPDragRotate.Axis.Y;
			Host.Make("LeverEnd", lever.transform, 0, 0, 1.6f);
		}

		/// <summary>A spinner turned by swiping over it.</summary>
		static void BuildDragToSpin()
		{
			MakeMainCamera();
			GameObject spinner = MakeTouchable("Spinner", new Vector3(-4, 0.5f, 1.5f), new Vector3(1.2f, 1, 1.2f));
			spinner.AddComponent<DragToSpin>().spinAxis = DragToSpin.SpinAxis.Y;
			Host.Make("SpinnerMark", spinner.transform, 1, 0, 0);
		}

		/// <summary>A swipe pad showing which way it was flicked.</summary>
		static void BuildSwapGesture()
		{
			MakeMainCamera();
			GameObject swipe = MakeTouchable("SwipePad", new Vector3(0, 0.5f, 1.5f), new Vector3(2, 0.2f, 1));
			GameObject swipedLeft = Host.Make("SwipedLeft", swipe.transform, -1.5f, 0, 0);
			GameObject swipedRight = Host.Make("SwipedRight", swipe.transform, 1.5f, 0, 0);
			swipedLeft.SetActive(false);
			swipedRight.SetActive(false);
			// The scene's event wiring: each flick shows its own arrow and hides the other.
			SwapGesture swapGesture = swipe.AddComponent<SwapGesture>();
			Host.Set(swapGesture, "swapToLeftHandler", ShowOne(swipedLeft, swipedRight));
			Host.Set(swapGesture, "swapToRightHandler", ShowOne(swipedRight, swipedLeft));
		}

		/// <summary>
		/// Seen by a UI camera, eight items in a row, wider than the view between the bounds; the items
		/// forward their touches to the list, and the bar's handle follows the list (or scrolls it when
		/// dragged).
		/// </summary>
		static void BuildScrollList()
		{
			GameObject uiCamera = MakeCamera("UICamera", new Vector3(100, 0, -10), Quaternion.identity, 1, 1 << uiLayer);
			uiCamera.GetComponent<Camera>().orthographic = true;
			uiCamera.GetComponent<Camera>().orthographicSize = 5;
			uiCamera.AddComponent<DPRaycastCamera>();

			GameObject view = Host.MakeBox("ScrollView", null, new Vector3(100, 3.5f, 1), new Vector3(10, 1.5f, 0.2f), "UI");
			view.AddComponent<DPRaycastReceiver>();
			GameObject content = Host.Make("Content", view.transform, 0, 0, -1);
			DPScrollView scrollView = view.AddComponent<DPScrollView>();
			Host.Set(scrollView, "targetCamera", uiCamera.GetComponent<Camera>());
			Host.Set(scrollView, "scrollTargetTransform", content.transform);
			scrollView.bound1 = Host.Make("Bound1", view.transform, -5).transform;
			scrollView.bound2 = Host.Make("Bound2", view.transform, 5).transform;
			scrollView.contentBorder1 = Host.Make("ContentBorder1", content.transform, -5).transform;
			scrollView.contentBorder2 = Host.Make("ContentBorder2", content.transform, 15).transform;
			for (int i = 0; i < 8; i++)
			{
				GameObject item = Host.MakeBox("Item" + i, content.transform, new Vector3(-3.75f + i * 2.5f, 0, 0), new Vector3(2, 1, 0.2f), "UI");
				item.AddComponent<DPRaycastReceiver>();
				item.AddComponent<DPScrollViewChild>().dpScrollView = scrollView;
			}

			GameObject bar = Host.MakeBox("ScrollBar", null, new Vector3(100, 2.5f, 0), new Vector3(10, 0.4f, 0.2f), "UI");
			DPScrollViewBar scrollBar = bar.AddComponent<DPScrollViewBar>();
			Host.Set(scrollBar, "dpScrollView", scrollView);
			Host.Set(scrollBar, "drag", Host.Make("Handle", bar.transform).transform);
			Host.Set(scrollBar, "bound1", Host.Make("Bound1", bar.transform, -5).transform);
			Host.Set(scrollBar, "bound2", Host.Make("Bound2", bar.transform, 5).transform);
			Host.Set(scrollBar, "dpRaycastReceiver", bar.AddComponent<DPRaycastReceiver>());
			Host.Set(scrollBar, "targetCamera", uiCamera.GetComponent<Camera>());
			Host.Set(scrollBar, "isHorizontal", true);
			Host.Set(scrollBar, "enableDrag", true);
		}

		/// <summary>
		/// A camera looking down at 45 degrees on its own ground, which it zooms toward within 4 to
		/// 13 units and orbits; one finger pans it inside its move area.
		/// </summary>
		static void BuildCityView()
		{
			GameObject ground = Host.MakeBox("CityGround", null, new Vector3(200, 0, 0), new Vector3(30, 0.1f, 30));
			ground.layer = mapLayer;
			GameObject moveArea = Host.MakeBox("CityMoveArea", null, new Vector3(200, 8, -8), new Vector3(20, 20, 20));
			moveArea.layer = 2;
			moveArea.GetComponent<Collider>().isTrigger = true;

			GameObject city = MakeCamera("CityViewCamera", new Vector3(200, 8, -8), Quaternion.Euler(45, 0, 0), -1, 1 << mapLayer);
			CityViewCameraController controller = city.AddComponent<CityViewCameraController>();
			Host.Set(controller, "moveArea", moveArea.GetComponent<BoxCollider>());
			Host.Set(controller, "onPanMoveSpeed", 0.02f);
		}

		/// <summary>The back button, on its own UI camera drawn over the example: a tap goes back to the menu.</summary>
		static void BuildBackButton()
		{
			GameObject camera = MakeCamera("BackButtonCamera", new Vector3(300, 0, -10), Quaternion.identity, 2, 1 << uiLayer);
			camera.GetComponent<Camera>().orthographic = true;
			camera.GetComponent<Camera>().orthographicSize = 5;
			camera.AddComponent<DPRaycastCamera>();
			GameObject button = Host.MakeBox("BackButton", null, new Vector3(294, 4.3f, 0), new Vector3(1, 0.6f, 0.2f), "UI");
			button.AddComponent<DPRaycastReceiver>().OnTouchAndRelease += hit => ExampleLoader.LoadScene("allexamples");
		}

		/// <summary>
		/// The Loader's own loading scene: its animation comes in, holds while the next scene loads
		/// (the Loader pauses it at OnAnimatedIn) and goes out.
		/// </summary>
		static void BuildLoader()
		{
			GameObject loader = Host.Make("Loader");
			Animation animation = loader.AddComponent<Animation>();
			animation.playAutomatically = false;
			animation.clip = Host.Clip("Loading", 0.6f, (0.2f, "OnAnimatedIn"), (0.3f, "OnStartAnimatedOut"), (0.6f, "OnAnimatedOut"));
			loader.AddComponent<Loader>();
		}

		static GameObject MakeCamera(string name, Vector3 position, Quaternion rotation, float depth, int cullingMask)
		{
			GameObject go = Host.Make(name, null, position.x, position.y, position.z);
			go.transform.rotation = rotation;
			Camera camera = go.AddComponent<Camera>();
			camera.depth = depth;
			camera.cullingMask = cullingMask;
			return go;
		}

		static GameObject MakeTouchable(string name, Vector3 position, Vector3 size)
		{
			GameObject go = Host.MakeBox(name, null, position, size);
			go.AddComponent<DPRaycastReceiver>();
			return go;
		}

		static UnityEngine.Events.UnityEvent ShowOne(GameObject shown, GameObject hidden)
		{
			UnityEngine.Events.UnityEvent unityEvent = new UnityEngine.Events.UnityEvent();
			unityEvent.AddListener(() => shown.SetActive(true));
			unityEvent.AddListener(() => hidden.SetActive(false));
			return unityEvent;
		}
	}
}
