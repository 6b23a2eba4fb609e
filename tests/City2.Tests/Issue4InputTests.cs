/*
 * Exercises touch and mouse input through HostCommands and EngineHost. The input examples are
 * opened from the "allexamples" menu: dragging on a plane and over colliders, a lever, a spinner,
 * swipes, a scroll view, tap receivers, raycast cameras and a pinch-and-twist camera. Some tests
 * build raw touches with Finger and push one frame at a time with EngineHost.SetTouches and
 * EngineHost.Step, to control phases and deltas exactly. RotateGesture and GestureManager are also
 * fed DPTouch values directly, with no scene. The remaining tests run against a finished town's
 * camera and element palette.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenvoRix;

namespace City2.Tests
{
	public class Issue4InputTests : TestWorld
	{
		/// <summary>
		/// The title, then the examples' menu through ExampleLoader as the `load` command does, and a
		/// tap on the example's entry.
		/// </summary>
		void OpenExample(string scene)
		{
			// Loads the menu through DemoScenes.Load, then taps the entry whose name is the
			// example's scene. Each step waits 3 s so the next scene has loaded.
			StartGame();
			DemoScenes.Load("allexamples");
			HostCommands.Wait(3);
			HostCommands.Tap(scene);
			HostCommands.Wait(3);
		}

		static Transform Find(string name)
		{
			return HostCommands.Find(name).transform;
		}

		static Vector2 OnScreen(Vector3 world)
		{
			return Camera.main.WorldToScreenPoint(world);
		}

		/// <summary>
		/// Fails with both numbers in the message when they differ by more than the tolerance.
		/// </summary>
		static void AssertNear(float expected, float actual, float tolerance)
		{
			Assert.True(Mathf.Abs(expected - actual) <= tolerance, "expected " + expected + ", got " + actual);
		}

		[Fact]
		public void DragMovesTheObjectAcrossItsFloorAndAFlingGlidesOn()
		{
			OpenExample("dragonplane");
			Transform dragged = Find("PlaneDragged");
			DPPlaneController floor = Find("Floor").GetComponent<DPPlaneController>();

			Vector2 start = HostCommands.ScreenPointOf(dragged.gameObject);
			// The target is the screen point of floor position (0, 0, -1).
			Vector2 target = OnScreen(new Vector3(0, 0, -1));
			HostCommands.Touch(start.x, start.y);
			HostCommands.Move(target.x, target.y);
			// The 0.5 s hold stops the finger before release, so the object should stay where it
			// was dropped. The Drag below instead lets go while moving.
			HostCommands.Wait(0.5f);
			HostCommands.Release();
			HostCommands.Wait(1);
			AssertNear(0, dragged.position.x, 0.05f);
			AssertNear(-1, dragged.position.z, 0.05f);
			Assert.True(floor.CheckPointIntoPlaneBounds(dragged.position, null));

			// Released while moving, it glides past the finger's last point, then comes to rest.
			HostCommands.Drag("PlaneDragged", target.x + 100, target.y);
			// The floor point under the finger's last position. The glide must carry the object
			// more than 0.5 past it in x, then move it less than 0.01 during a further second.
			Vector3 releasePoint = (Vector3)floor.RaycastTouchPointOnSurface(new Vector2(target.x + 100, target.y), Camera.main, null, false);
			HostCommands.Wait(4);
			Vector3 rest = dragged.position;
			HostCommands.Wait(1);
			Assert.True(rest.x > releasePoint.x + 0.5f);
			AssertNear(rest.x, dragged.position.x, 0.01f);
			Assert.True(floor.CheckPointIntoPlaneBounds(rest, null));
		}

		[Fact]
		public void TheMouseDragsAsFingerZeroWhenNoFingerTouches()
		{
			OpenExample("dragonplane");
			Transform dragged = Find("PlaneDragged");
			Vector2 start = HostCommands.ScreenPointOf(dragged.gameObject);
			Vector2 target = OnScreen(new Vector3(-2, 0, -1));
			// With no touches set, the pressed mouse must drag like finger 0.
			EngineHost.SetMouse(start, true);
			EngineHost.Step();
			// Ten equal steps from start to target; at i = 5 the mouse is halfway.
			for (int i = 1; i <= 10; i++)
			{
				EngineHost.SetMouse(start + (target - start) * (i / 10f), true);
				EngineHost.Step();
			}
			HostCommands.Wait(0.5f);
			EngineHost.SetMouse(target, false);
			HostCommands.Wait(1);
			AssertNear(-2, dragged.position.x, 0.05f);
			AssertNear(-1, dragged.position.z, 0.05f);
		}

		[Fact]
		public void DragOverCollidersFollowsTheirSurface()
		{
			OpenExample("dragoncolliders");
			Transform dragged = Find("ColliderDragged");
			Transform dome = Find("Dome");
			Vector2 start = HostCommands.ScreenPointOf(dragged.gameObject);
			// The offset (-1.3, 0.75, 0) has length √(1.69 + 0.5625) ≈ 1.5, so this aims at a
			// point on a 1.5 radius about the dome's centre.
			Vector2 side = OnScreen(dome.position + new Vector3(-1.3f, 0.75f, 0));
			HostCommands.Touch(start.x, start.y);
			HostCommands.Move(side.x, side.y);
			HostCommands.Wait(0.5f);
			HostCommands.Release();

			// On the dome where the finger points, down its side.
			RaycastHit pointed;
			// The object must sit within 0.02 of where the camera ray meets the dome, 1.5 from its
			// centre and below height 1.
			Assert.True(dome.GetComponent<Collider>().Raycast(Camera.main.ScreenPointToRay(side), out pointed, 100));
			Assert.True(Vector3.Distance(pointed.point, dragged.position) < 0.02f);
			AssertNear(1.5f, Vector3.Distance(dome.position, dragged.position), 0.02f);
			Assert.True(dragged.position.y < 1);
		}

		[Fact]
		public void LeverTurnsByTheAngleTheFingerCircles()
		{
			OpenExample("dragrotate");
			Transform lever = Find("Lever");
			// On the handle's top, straight ahead of the axis, then a quarter turn clockwise seen from above.
			Vector2 grab = OnScreen(lever.position + new Vector3(0, 0.2f, 0.8f));
			HostCommands.Touch(grab.x, grab.y);
			foreach (float degrees in new[] { 30f, 60f, 90f })
			{
				// Rotating (0, 0.2, 0.8) about y by 90° gives (0.8, 0.2, 0). The finger circles a
				// quarter turn in three 30° moves, and the lever must follow to 90°.
				Vector2 p = OnScreen(lever.position + Quaternion.Euler(0, degrees, 0) * new Vector3(0, 0.2f, 0.8f));
				HostCommands.Move(p.x, p.y);
			}
			HostCommands.Wait(0.5f);
			HostCommands.Release();
			HostCommands.Wait(0.5f);
			AssertNear(90, lever.eulerAngles.y, 2);
		}

		[Fact]
		public void DragToSpinSpinsBySwipedPixels()
		{
			OpenExample("dragtospin");
			Transform spinner = Find("Spinner");
			Vector2 start = HostCommands.ScreenPointOf(spinner.gameObject);
			// 100 pixels to the right gives −50°, which reads as 310°.
			HostCommands.Drag("Spinner", start.x + 100, start.y);
			// Half a degree per pixel, turning against the finger.
			AssertNear(310, spinner.eulerAngles.y, 0.5f);
		}

		[Fact]
		public void QuickFlickSwipesLeftOrRightAndASlowOneDoesNot()
		{
			OpenExample("swapgesture");
			GameObject left = HostCommands.Find("SwipedLeft");
			GameObject right = HostCommands.Find("SwipedRight");
			Vector2 pad = HostCommands.ScreenPointOf(HostCommands.Find("SwipePad"));

			// Held 2.5 s before the same 200-pixel move, the swipe is too slow to count.
			HostCommands.Touch(pad.x, pad.y);
			HostCommands.Wait(2.5f);
			HostCommands.Move(pad.x + 200, pad.y);
			HostCommands.Release();
			Assert.False(left.activeSelf || right.activeSelf);

			HostCommands.Drag("SwipePad", pad.x + 200, pad.y);
			Assert.True(right.activeSelf);
			// A diagonal that is mostly leftward counts as a left swipe and clears the right one.
			HostCommands.Drag("SwipePad", pad.x - 200, pad.y + 100);
			Assert.True(left.activeSelf);
			Assert.False(right.activeSelf);
		}

		[Fact]
		public void ScrollViewDragsGlidesAndSpringsBackWithTheBarFollowing()
		{
			OpenExample("scrollview");
			DPScrollView scrollView = Find("ScrollView").GetComponent<DPScrollView>();
			Transform content = Find("Content");
			Transform handle = Find("Handle");
			Vector2 item = HostCommands.ScreenPointOf(HostCommands.Find("Item3"));

			// Lifted while still moving left.
			HostCommands.Touch(item.x, item.y);
			HostCommands.Move(item.x - 270, item.y);
			// The finger lifts in the same frame as a further 30-pixel move left, so the content
			// is released with speed.
			EngineHost.SetTouches(Finger(0, new Vector2(item.x - 300, item.y), new Vector2(-30, 0), TouchPhase.Ended));
			EngineHost.Step();
			float released = content.position.x;
			HostCommands.Wait(2);
			Assert.True(released < 100 - 3);
			Assert.True(content.position.x < released - 0.5f);
			// The handle follows the scroll position: x = 95 + 10·ScrollPercent. At 0.5 this is
			// 100.
			AssertNear(95 + 10 * scrollView.ScrollPercent, handle.position.x, 0.01f);
			Assert.True(scrollView.ScrollPercent > 0.3f);

			// Past its start it springs back to the first bound, the bar to its start.
			HostCommands.Drag("Item3", item.x + 700, item.y);
			HostCommands.Wait(2);
			AssertNear(scrollView.bound1.position.x, scrollView.contentBorder1.position.x, 0.01f);
			AssertNear(95, handle.position.x, 0.01f);
		}

		[Fact]
		public void TapRaisesTouchAndReleaseOnlyWhenReleasedOverTheSameObject()
		{
			OpenExample("swapgesture");
			int touches = 0;
			int taps = 0;
			DPRaycastReceiver pad = HostCommands.Find("SwipePad").GetComponent<DPRaycastReceiver>();
			pad.OnTouch += hit => touches++;
			pad.OnTouchAndRelease += hit => taps++;

			HostCommands.Tap("SwipePad");
			Assert.Equal(1, touches);
			Assert.Equal(1, taps);

			// Released at (100, 100), away from the pad, the drag counts as a touch but not as a
			// tap.
			HostCommands.Drag("SwipePad", 100, 100);
			Assert.Equal(2, touches);
			Assert.Equal(1, taps);
		}

		[Fact]
		public void ADragEndingOnItsStartObjectIsNoTapAndAStillFingerIs()
		{
			OpenExample("scrollview");
			int taps = 0;
			HostCommands.Find("Item3").GetComponent<DPRaycastReceiver>().OnTouchAndRelease += hit => taps++;
			Vector2 item = HostCommands.ScreenPointOf(HostCommands.Find("Item3"));

			// The list carries the item along under the finger, which is lifted over it.
			HostCommands.Drag("Item3", item.x - 100, item.y);
			// The item moves with the list, so it is still under the finger, within 30 pixels, at
			// release, yet no tap is raised.
			AssertNear(item.x - 100, HostCommands.ScreenPointOf(HostCommands.Find("Item3")).x, 30);
			Assert.Equal(0, taps);

			// The 2 s wait lets the glide end, so the following still touch lands on the item and
			// counts as a tap.
			HostCommands.Wait(2);
			item = HostCommands.ScreenPointOf(HostCommands.Find("Item3"));
			HostCommands.Touch(item.x, item.y);
			HostCommands.Wait(0.5f);
			HostCommands.Release();
			Assert.Equal(1, taps);
		}

		[Fact]
		public void TheCameraOnTopTakesTheTouchAndADisabledOneNone()
		{
			OpenExample("dragonplane");
			int touches = 0;
			DPRaycastReceiver back = HostCommands.Find("BackButton").GetComponent<DPRaycastReceiver>();
			back.OnTouch += hit => touches++;
			Vector2 point = HostCommands.ScreenPointOf(back.gameObject);
			// The floor lies under the back button on the screen, seen by the main camera drawn below.
			RaycastHit below;
			// Proves the main camera sees the floor at the button's point. The touch could
			// otherwise go to the scene beneath.
			Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(point), out below, 100, Camera.main.cullingMask));

			// With its raycast camera disabled, the button receives nothing. Re-enabled, it
			// receives the tap even though the floor lies below.
			HostCommands.Find("BackButtonCamera").GetComponent<DPRaycastCamera>().enabled = false;
			HostCommands.Tap("BackButton");
			Assert.Equal(0, touches);

			HostCommands.Find("BackButtonCamera").GetComponent<DPRaycastCamera>().enabled = true;
			HostCommands.Tap("BackButton");
			Assert.Equal(1, touches);
		}

		[Fact]
		public void PinchZoomsWithinItsLimitsAndTwistOrbits()
		{
			OpenExample("cityview");
			CityViewCameraController city = HostCommands.Find("CityViewCamera").GetComponent<CityViewCameraController>();
			float startDistance = city.distance;

			// Pinch(1.5) zooms in by more than 1. Pinch(3) stops at the minimum distance of 4, and
			// Pinch(0.1) at the maximum of 13. After 5 s the camera is about 13 from (200, 0.05,
			// 0).
			HostCommands.Pinch(1.5f);
			Assert.True(city.distance < startDistance - 1);
			HostCommands.Pinch(3);
			Assert.Equal(4, city.distance);
			HostCommands.Pinch(0.1f);
			Assert.Equal(13, city.distance);
			HostCommands.Wait(5);
			AssertNear(13, Vector3.Distance(city.transform.position, new Vector3(200, 0.05f, 0)), 1);

			// Two fingers turning a quarter turn about the screen's centre orbit the camera about world up.
			Vector3 before = city.PointToReach.transform.position;
			Vector2 centre = new Vector2(512, 384);
			Vector2[] last = { centre + new Vector2(-100, 0), centre + new Vector2(100, 0) };
			EngineHost.SetTouches(Finger(0, last[0], Vector2.zero, TouchPhase.Began), Finger(1, last[1], Vector2.zero, TouchPhase.Began));
			EngineHost.Step();
			for (int i = 1; i <= 10; i++)
			{
				// Each step turns the finger offset 9° about the screen normal. At i = 10 the
				// offset is (0, 100), a quarter turn. Deltas are taken from the previous
				// positions.
				Vector2 offset = (Vector2)(Quaternion.Euler(0, 0, 9 * i) * new Vector3(100, 0, 0));
				EngineHost.SetTouches(Finger(0, centre - offset, centre - offset - last[0], TouchPhase.Moved), Finger(1, centre + offset, centre + offset - last[1], TouchPhase.Moved));
				last[0] = centre - offset;
				last[1] = centre + offset;
				EngineHost.Step();
			}
			Vector3 after = city.PointToReach.transform.position;
			// An orbit about world up keeps the target point's height while moving it more than 1.
			AssertNear(before.y, after.y, 0.01f);
			Assert.True(Vector3.Distance(before, after) > 1);
		}

		[Fact]
		public void TheMenuOpensAnExampleWhoseBackButtonComesBackToTheMenu()
		{
			OpenExample("dragtospin");
			Assert.Equal(new[] { "dragtospin", "backbutton" }, LoadedScenes());

			HostCommands.Tap("BackButton");
			HostCommands.Wait(3);
			Assert.Equal(new[] { "allexamples" }, LoadedScenes());

			HostCommands.Tap("swapgesture");
			HostCommands.Wait(3);
			Assert.Equal(new[] { "swapgesture", "backbutton" }, LoadedScenes());
		}

		[Fact]
		public void LoadTakesOnlyTheExamplesMenu()
		{
			StartGame();
			// Only the menu scene is accepted by Load; an example scene such as "backbutton"
			// throws.
			Assert.Throws<ArgumentException>(() => DemoScenes.Load("backbutton"));
		}

		[Fact]
		public void TwoFingersTurningTurnTheTownsViewAboutThePointItLooksAt()
		{
			StartGame();
			OpenFinishedTown();
			Transform cam = Camera.main.transform;
			City2CameraController controller = cam.GetComponent<City2CameraController>();
			float distance = controller.GetDistanceFromCameraToGround();
			Vector3 look = cam.position + cam.forward * distance;

			// Counter-clockwise on the screen: RotateGesture gives -45 degrees of yaw.
			HostCommands.Pinch(1, 45);
			AssertNear(315, cam.eulerAngles.y, 1);
			AssertNear(distance, controller.GetDistanceFromCameraToGround(), 0.5f);
			Assert.True(Vector3.Distance(look, cam.position + cam.forward * distance) < 0.5f);

			// Moved up together, they tilt nothing: the camera listens to the turn only.
			Vector2[] fingers = { new Vector2(400, 300), new Vector2(600, 300) };
			EngineHost.SetTouches(Finger(0, fingers[0], Vector2.zero, TouchPhase.Began), Finger(1, fingers[1], Vector2.zero, TouchPhase.Began));
			EngineHost.Step();
			EngineHost.SetTouches(Finger(0, fingers[0] + new Vector2(0, 40), new Vector2(0, 40), TouchPhase.Moved), Finger(1, fingers[1] + new Vector2(0, 40), new Vector2(0, 40), TouchPhase.Moved));
			EngineHost.Step();
			AssertNear(315, cam.eulerAngles.y, 1);
		}

		/// <summary>
		/// Names of all loaded scenes, in SceneManager's order. This shows an example loaded
		/// together with "backbutton".
		/// </summary>
		static string[] LoadedScenes()
		{
			string[] names = new string[SceneManager.sceneCount];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = SceneManager.GetSceneAt(i).name;
			}
			return names;
		}

		/// <summary>
		/// A raw touch with only the finger ID, position, delta and phase set.
		/// </summary>
		static UnityEngine.Touch Finger(int id, Vector2 position, Vector2 delta, TouchPhase phase)
		{
			return new UnityEngine.Touch { fingerId = id, position = position, deltaPosition = delta, phase = phase };
		}

		[Fact]
		public void ADragReportsMotionEndsWhenTurnedOffMidwayAndFollowsANewReceiver()
		{
			OpenExample("dragonplane");
			Transform dragged = Find("PlaneDragged");
			DPDrag drag = dragged.GetComponent<DPDrag>();
			Rigidbody body = dragged.GetComponent<Rigidbody>();
			body.Sleep();
			// isMoving follows the rigidbody: false while it sleeps and true once it has a
			// velocity.
			Assert.False(drag.isMoving);
			body.velocity = Vector3.right;
			Assert.True(drag.isMoving);
			body.Sleep();

			// Turned off while held, the drag still ends at the release; a touch then picks nothing up.
			Vector2 start = HostCommands.ScreenPointOf(dragged.gameObject);
			Vector2 target = OnScreen(new Vector3(0, 0, -1));
			HostCommands.Touch(start.x, start.y);
			HostCommands.Move(target.x, target.y);
			// Disabled mid-drag, the release still ends the drag and turns gravity back on. A
			// later drag on the object leaves it within 0.05 of where it rested.
			drag.DisableAutomaticDrag();
			HostCommands.Release();
			Assert.False(drag.userDragging);
			Assert.True(body.useGravity);
			HostCommands.Wait(2);
			Vector3 rest = dragged.position;
			HostCommands.Drag("PlaneDragged", start.x, start.y);
			HostCommands.Wait(1);
			Assert.True(Vector3.Distance(rest, dragged.position) < 0.05f);

			// Given another receiver, the object itself no longer takes the touch; the new one does.
			drag.EnableAutomaticDrag();
			// A box at (4, 0, 3) becomes the receiver. A drag on the object then moves nothing,
			// but a drag starting on the box must bring the object to x = −4.
			GameObject handle = Host.MakeBox("DragHandle", null, new Vector3(4, 0, 3), Vector3.one);
			drag.SetReceiver(handle.AddComponent<DPRaycastReceiver>());
			HostCommands.Drag("PlaneDragged", start.x, start.y);
			HostCommands.Wait(1);
			Assert.True(Vector3.Distance(rest, dragged.position) < 0.05f);
			Vector2 onHandle = OnScreen(handle.transform.position);
			HostCommands.Touch(onHandle.x, onHandle.y);
			HostCommands.Move(start.x, start.y);
			HostCommands.Wait(0.5f);
			HostCommands.Release();
			AssertNear(-4, dragged.position.x, 0.05f);
		}

		[Fact]
		public void ALeverKeepsItsAngleWhenTheRayMissesItsPlaneAndTurnsAgainAfterACancel()
		{
			OpenExample("dragrotate");
			Transform lever = Find("Lever");
			DPDragRotate rotate = lever.GetComponent<DPDragRotate>();

			// A quarter turn, held still, then cancelled by the lever before the finger lifts.
			Vector2 ahead = OnScreen(lever.position + new Vector3(0, 0.2f, 0.8f));
			Vector2 right = OnScreen(lever.position + new Vector3(0.8f, 0.2f, 0));
			Vector2 behind = OnScreen(lever.position + new Vector3(0, 0.2f, -0.8f));
			HostCommands.Touch(ahead.x, ahead.y);
			HostCommands.Move(right.x, right.y);
			HostCommands.Wait(0.5f);
			// StopDragging before the finger lifts keeps the 90° reached.
			rotate.StopDragging();
			HostCommands.Release();
			AssertNear(90, lever.eulerAngles.y, 2);

			// Picked up again, it turns a quarter turn on.
			HostCommands.Touch(right.x, right.y);
			HostCommands.Move(behind.x, behind.y);
			HostCommands.Wait(0.5f);
			HostCommands.Release();
			AssertNear(180, lever.eulerAngles.y, 2);

			// About x, its plane stands edge-on to the camera above: a finger on the far side of the
			// camera's axis sends a ray that misses it, and the lever keeps its angle.
			rotate.axis = DPDragRotate.Axis.X;
			HostCommands.Touch(behind.x, behind.y);
			HostCommands.Move(behind.x + 60, behind.y);
			HostCommands.Wait(0.5f);
			Quaternion held = lever.rotation;
			// The delta is the step from the previous x (behind.x + 60) to 200, that is 140 −
			// behind.x. The lever must keep its rotation within 1°.
			EngineHost.SetTouches(Finger(0, new Vector2(200, behind.y), new Vector2(140 - behind.x, 0), TouchPhase.Moved));
			EngineHost.Step();
			HostCommands.Wait(0.5f);
			Assert.True(Quaternion.Angle(held, lever.rotation) < 1);
			HostCommands.Release();
		}

		// Gestures, UI drags, spin and scroll

		static DPTouch TouchAt(int finger, float x, float y)
		{
			// Only the finger ID and position are set; the gestures read nothing else in these
			// tests.
			return new DPTouch { fingerId = finger, touchPosition = new Vector2(x, y) };
		}

		[Fact]
		public void TwoFingerGesturesRaiseWhatIsListenedToWithoutTheOtherEvents()
		{
			// Zoom only: both fingers move up together, then up and right, spreading apart.
			float zoom = 0;
			RotateGesture zoomOnly = new RotateGesture();
			zoomOnly.OnZoom += delta => zoom += delta;
			zoomOnly.OnTouchDown(TouchAt(0, 400, 300));
			zoomOnly.OnTouchDown(TouchAt(1, 600, 300));
			// The finger spacing grows from 200 to 240 to 260, and the summed zoom is −60, the
			// negative of that growth. There is no tilt listener to react to the upward movement.
			zoomOnly.OnTouching(TouchAt(0, 400, 340));
			zoomOnly.OnTouching(TouchAt(1, 640, 340));
			zoomOnly.OnTouching(TouchAt(0, 420, 380));
			zoomOnly.OnTouching(TouchAt(1, 680, 380));
			AssertNear(-60, zoom, 0.01f);

			// Tilt only: both fingers move up together.
			float tilt = 0;
			RotateGesture tiltOnly = new RotateGesture();
			tiltOnly.OnXRotate += delta => tilt += delta;
			tiltOnly.OnTouchDown(TouchAt(0, 400, 300));
			tiltOnly.OnTouchDown(TouchAt(1, 600, 300));
			tiltOnly.OnTouching(TouchAt(0, 400, 340));
			// The fingers rise 40 and 50 pixels, and the summed tilt must be 8.
			tiltOnly.OnTouching(TouchAt(1, 600, 350));
			AssertNear(8, tilt, 0.01f);

			// The older gesture, checking rotation, with zoom only: both fingers move up, spreading apart.
			zoom = 0;
			GestureManager manager = new GestureManager(true);
			manager.OnZoom += delta => zoom += delta;
			manager.OnTouchDown(TouchAt(0, 400, 300));
			manager.OnTouchDown(TouchAt(1, 600, 300));
			manager.OnTouching(TouchAt(0, 400, 340));
			manager.OnTouching(TouchAt(1, 640, 340));
			// The spacing grows from 200 to 240, giving a zoom of −40.
			AssertNear(-40, zoom, 0.01f);
		}

		[Fact]
		public void RotateGestureTellsWhenTwoFingersStartAndEnd()
		{
			System.Collections.Generic.List<bool> changes = new System.Collections.Generic.List<bool>();
			Action<bool> record = two => changes.Add(two);
			// The event is static, so the handler is removed in finally to keep it from recording
			// other tests' gestures.
			RotateGesture.IsTwoFingerChange += record;
			try
			{
				RotateGesture gesture = new RotateGesture();
				gesture.OnTouchDown(TouchAt(0, 400, 300));
				gesture.OnTouchDown(TouchAt(1, 600, 300));
				gesture.OnTouchUp(TouchAt(1, 600, 300));
				// True when the second finger goes down, false when it lifts.
				Assert.Equal(new[] { true, false }, changes);
			}
			finally
			{
				RotateGesture.IsTwoFingerChange -= record;
			}
		}

		[Fact]
		public void DragToSpinTurnsAboutItsSetAxis()
		{
			OpenExample("dragtospin");
			Transform spinner = Find("Spinner");
			// Set to Z, the same 100-pixel drag turns to 310° about z, leaving y at 0.
			spinner.GetComponent<DragToSpin>().spinAxis = DragToSpin.SpinAxis.Z;
			Vector2 start = HostCommands.ScreenPointOf(spinner.gameObject);
			HostCommands.Drag("Spinner", start.x + 100, start.y);
			AssertNear(310, spinner.eulerAngles.z, 0.5f);
			AssertNear(0, spinner.eulerAngles.y, 0.5f);
		}

		[Fact]
		public void TwoElementDragsEachEndOnlyWithTheirOwnFinger()
		{
			StartGame();
			OpenFinishedTown();
			System.Collections.Generic.List<int> released = new System.Collections.Generic.List<int>();
			City2UI.Instance.OnElementRelease += (type, finger) => released.Add(finger);
			Vector2 civic = HostCommands.ScreenPointOf(HostCommands.Find("Element_Civic"));
			Vector2 transport = HostCommands.ScreenPointOf(HostCommands.Find("Element_Transport"));

			// Finger 0 holds Civic while finger 1 starts and ends on Transport, so the release
			// event can be tied to its finger.
			EngineHost.SetTouches(Finger(0, civic, Vector2.zero, TouchPhase.Began));
			EngineHost.Step();
			EngineHost.SetTouches(Finger(0, civic, Vector2.zero, TouchPhase.Stationary), Finger(1, transport, Vector2.zero, TouchPhase.Began));
			EngineHost.Step();
			HostCommands.Wait(0.3f);
			EngineHost.SetTouches(Finger(0, civic, Vector2.zero, TouchPhase.Stationary), Finger(1, transport, Vector2.zero, TouchPhase.Ended));
			EngineHost.Step();
			EngineHost.Step();
			// Only finger 1's drag is released. The one remaining dragged element still belongs to
			// finger 0.
			Assert.Equal(new[] { 1 }, released);
			Assert.Equal(0, Assert.Single(UnityEngine.Object.FindObjectsOfType<UIDraggingElement>()).FingerId);

			EngineHost.SetTouches(Finger(0, civic, Vector2.zero, TouchPhase.Ended));
			EngineHost.Step();
			EngineHost.Step();
			// Lifting finger 0 releases its drag as well, and no dragged element is left.
			Assert.Equal(new[] { 1, 0 }, released);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<UIDraggingElement>());
		}
	}
}
