/*
 * Drives the town's UI with taps, touches, drags, pinches and key presses through the test host
 * after OpenFinishedTown. It checks the element palette, panel states and positions, hidden
 * buttons and hints, the day and night switch, camera pan, zoom and poses, and the Escape and Home
 * path back to the title. Results are read from tiles, panel states, transforms, sprites and the
 * clips playing. Most inputs are followed by a fixed wait so that tweens finish before anything is
 * asserted.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace City2.Tests
{
	/// <summary>Issue 7: the town's UI (palette, panels, buttons, day and night, Home, Escape) and its camera.</summary>
	public class Issue7UITests : TestWorld
	{
		static Vector2 At(string name)
		{
			return HostCommands.ScreenPointOf(HostCommands.Find(name));
		}

		static City2Building BuildingAt(int x, int y)
		{
			return Tile(x, y).Building;
		}

		/// <summary>
		/// True when any source under the player is playing the named clip; sources with no clip
		/// are skipped.
		/// </summary>
		static bool Playing(Component player, string clip)
		{
			return player.GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
		}

		[Fact]
		public void ElementPalette_TapSelectsAndDeselects_DropBuildsOverTheTownOnly()
		{
			StartGame();
			OpenFinishedTown();
			Transform civic = HostCommands.Find("Element_Civic/Scale").transform;
			SpriteRenderer tabIcon = HostCommands.Find("ElementTab").GetComponent<SpriteRenderer>();

			HostCommands.Tap("Element_Civic");
			HostCommands.Wait(0.4f);
			// A selected element grows to 1.33 while the others stay at 1. It shows its select
			// sprite, puts its label on the tab and plays its sound.
			Assert.Equal(1.33f, civic.localScale.x, 2);
			Assert.Equal(1f, HostCommands.Find("Element_Water/Scale").transform.localScale.x, 2);
			Assert.Equal("Civic_Select", civic.GetComponentInChildren<SpriteRenderer>().sprite.name);
			Assert.Equal("Civic_Label", tabIcon.sprite.name);
			Assert.True(Playing(HostCommands.Find("UISoundPlayer").transform, "Civic"));

			// A second tap on the same element deselects it and the tab gets its own sprite back.
			HostCommands.Tap("Element_Civic");
			HostCommands.Wait(0.4f);
			Assert.Equal(1f, civic.localScale.x, 2);
			Assert.Equal("ElementTab", tabIcon.sprite.name);

			// A drag out of the panel shows the ghost; the finger began on the UI, so the camera stays.
			Vector3 cameraPosition = Camera.main.transform.position;
			Vector2 start = At("Element_Transport");
			HostCommands.Touch(start.x, start.y);
			// Moving to the screen centre shows the ghost. Releasing there builds a road on (8,8),
			// the tile under the centre.
			HostCommands.Move(512, 384);
			Assert.True(HostCommands.Find("dragging_element_0").GetComponent<SpriteRenderer>().enabled);
			HostCommands.Release();
			Assert.Equal(BuildingType.Road, BuildingAt(8, 8).Type);
			Assert.Equal(cameraPosition, Camera.main.transform.position);

			Vector2 home = At("Home");
			// A drop onto the Home button builds nothing and does not leave the scene: only the
			// road from before is recorded.
			HostCommands.Drag("Element_Civic", home.x, home.y);
			Assert.Single(City2DataManager.BuildingRecorder.GetBuildings());
			Assert.Equal(SceneManager.GetSceneByName("BuildLevel"), SceneManager.GetActiveScene());
		}

		[Fact]
		public void PanelsMoveOutAndBack_RotateHoldTurnsTheView_TimeSwitchesDayAndNight()
		{
			StartGame();
			OpenFinishedTown();
			UIPanel element = City2UI.Instance.GetPanel(UIPanelType.Element);
			UIPanel animal = City2UI.Instance.GetPanel(UIPanelType.Animal);
			UIPanel main = City2UI.Instance.GetPanel(UIPanelType.Main);
			Assert.Equal(UIPanel.UIPanelState.Show, element.CurrentState);

			// The element panel starts shown. After the tab taps, Animal is shown at y -4, and
			// tapping ElementTab sends it back to -6.
			HostCommands.Tap("ElementTab");
			HostCommands.Wait(0.4f);
			HostCommands.Tap("AnimalTab");
			HostCommands.Wait(0.4f);
			Assert.Equal(UIPanel.UIPanelState.Normal, element.CurrentState);
			Assert.Equal(UIPanel.UIPanelState.Show, animal.CurrentState);
			Assert.Equal(-4f, animal.transform.localPosition.y, 2);
			HostCommands.Tap("ElementTab");
			HostCommands.Wait(0.4f);
			Assert.Equal(UIPanel.UIPanelState.Normal, animal.CurrentState);
			Assert.Equal(-6f, animal.transform.localPosition.y, 2);

			// Main moves out to y 3, then returns by itself to Normal at y 0 within about 3 s.
			City2UI.Instance.ShowPanel(UIPanelType.Main, true, true);
			HostCommands.Wait(0.4f);
			Assert.Equal(3f, main.transform.localPosition.y, 2);
			HostCommands.Wait(3f);
			Assert.Equal(UIPanel.UIPanelState.Normal, main.CurrentState);
			Assert.Equal(0f, main.transform.localPosition.y, 2);

			City2CameraController cameraController = Camera.main.GetComponent<City2CameraController>();
			float distance = cameraController.GetDistanceFromCameraToGround();
			Vector2 rotate = At("LeftRotate");
			// Holding LeftRotate for 0.5 s turns the view to 35–45 degrees of yaw while the
			// distance to the ground stays the same.
			HostCommands.Touch(rotate.x, rotate.y);
			HostCommands.Wait(0.5f);
			HostCommands.Release();
			Assert.InRange(Camera.main.transform.eulerAngles.y, 35f, 45f);
			Assert.Equal(distance, cameraController.GetDistanceFromCameraToGround(), 1);

			// The material is registered for tinting. At night its _TintColor follows the
			// manager's current colour, and by day it goes back to white.
			Material material = new Material(Shader.Find("Standard"));
			City2EnvironmentManager.AddChangeColorMaterial(material);
			HostCommands.Tap("Time");
			HostCommands.Wait(2.1f);
			Assert.False(City2EnvironmentManager.IsDay);
			// At night the Time icon turns to 180 degrees and the night build-mode music plays.
			Assert.Equal(180f, HostCommands.Find("Time/Icon").transform.localEulerAngles.z, 1);
			Assert.True(Playing(City2MusicPlayer.Instance, "BGM_BM_Night"));
			Assert.NotEqual(Color.white, material.GetColor("_TintColor"));
			Assert.Equal(City2EnvironmentManager.GetCurrentMaterColor(), material.GetColor("_TintColor"));

			HostCommands.Tap("Time");
			HostCommands.Wait(2.1f);
			Assert.Equal(Color.white, material.GetColor("_TintColor"));
			Assert.True(Playing(City2MusicPlayer.Instance, "BGM_BM_Day"));
		}

		[Fact]
		public void AHiddenRotateButtonTurnsNothing_HidingItEndsAHold_AHintShownTwiceStopsAtOnce()
		{
			StartGame();
			OpenFinishedTown();
			Transform cam = Camera.main.transform;
			Vector2 rotate = At("LeftRotate");
			// A hold on a hidden rotate button turns nothing.
			City2UI.Instance.HideButton(UIButtonType.LeftRotate);
			float angle = cam.eulerAngles.y;
			HostCommands.Touch(rotate.x, rotate.y);
			HostCommands.Wait(0.3f);
			HostCommands.Release();
			Assert.Equal(angle, cam.eulerAngles.y, 2);

			City2UI.Instance.ShowButton(UIButtonType.LeftRotate);
			HostCommands.Touch(rotate.x, rotate.y);
			HostCommands.Wait(0.3f);
			// Hiding the button partway through a hold stops the turn at once.
			City2UI.Instance.HideButton(UIButtonType.LeftRotate);
			angle = cam.eulerAngles.y;
			HostCommands.Wait(0.3f);
			Assert.Equal(angle, cam.eulerAngles.y, 2);
			HostCommands.Release();

			City2UIButton home = City2UI.Instance.GetButton(UIButtonType.Home);
			City2UI.Instance.ShowButtonHint(UIButtonType.Home);
			HostCommands.Wait(0.2f);
			// The hint is shown twice, but a single stop brings Home back to scale one.
			City2UI.Instance.ShowButtonHint(UIButtonType.Home);
			HostCommands.Wait(0.2f);
			City2UI.Instance.StopButtonHint(UIButtonType.Home);
			HostCommands.Wait(0.3f);
			Assert.Equal(Vector3.one, home.transform.localScale);
		}

		[Fact]
		public void AnimalTabOverTheShownElementPanel_PushesItBack_ThenItComesUpAndBuildsAgain()
		{
			StartGame();
			OpenFinishedTown();
			HostCommands.Tap("AnimalTab");
			HostCommands.Wait(0.4f);
			Assert.Equal(UIPanel.UIPanelState.Normal, City2UI.Instance.GetPanel(UIPanelType.Element).CurrentState);

			HostCommands.Tap("ElementTab");
			HostCommands.Wait(0.4f);
			HostCommands.Drag("Element_Civic", 512, 384);
			Assert.Equal(BuildingType.House, BuildingAt(8, 8).Type);
		}

		[Fact]
		public void Camera_PansAndZoomsWithinTheTown_TakesAPoseAndGoesBack()
		{
			StartGame();
			OpenFinishedTown();
			Transform cam = Camera.main.transform;
			City2CameraController cameraController = cam.GetComponent<City2CameraController>();
			float zoomed = 0;
			// Keeps the last distance passed to OnCameraZoom, so it can be compared with the
			// controller's own value.
			cameraController.OnCameraZoom += d => zoomed = d;

			Vector3 before = cam.position;
			HostCommands.Touch(512, 200);
			// Dragging the finger 200 pixels left moves the camera more than 30 along +x.
			HostCommands.Move(312, 200);
			HostCommands.Release();
			Assert.True(cam.position.x > before.x + 30);
			// Four long drags push the view to its edge; the ground point in view stays at x
			// 140–160.
			for (int i = 0; i < 4; i++)
			{
				HostCommands.Touch(900, 200);
				HostCommands.Move(100, 200);
				HostCommands.Release();
			}
			Vector3 look = cam.position + cam.forward * cameraController.GetDistanceFromCameraToGround();
			Assert.InRange(look.x, 140f, 160f);

			HostCommands.Pinch(0.5f);
			float distance = cameraController.GetDistanceFromCameraToGround();
			Assert.True(distance > 150);
			Assert.Equal(distance, zoomed, 1);
			// The animal manager is among the zoom listeners.
			Assert.Contains(cameraController.OnCameraZoom.GetInvocationList(), d => d.Target is City2AnimalManageHelper);
			// Ten pinches in clamp the distance at 200, and twenty pinches out clamp it at 60.
			for (int i = 0; i < 10; i++)
			{
				HostCommands.Pinch(0.3f);
			}
			Assert.Equal(200f, cameraController.GetDistanceFromCameraToGround(), 1);
			for (int i = 0; i < 20; i++)
			{
				HostCommands.Pinch(3f);
			}
			Assert.Equal(60f, cameraController.GetDistanceFromCameraToGround(), 1);

			Vector3 pose = cam.position;
			CameraSettings settings = new CameraSettings { position = new Vector3(20, 30, 20), rotation = new Vector3(45, 90, 0), fieldOfView = 40 };
			// ApplyCameraSettings returns the settings it leaves. Applying them again after the 1
			// s tween restores the earlier position and the field of view of 60.
			CameraSettings left = cameraController.ApplyCameraSettings(settings, 1f, false);
			HostCommands.Wait(1.1f);
			Assert.Equal(settings.position, cam.position);
			Assert.Equal(40f, Camera.main.fieldOfView, 2);
			cameraController.ApplyCameraSettings(left, 1f, false);
			HostCommands.Wait(1.1f);
			Assert.Equal(pose, cam.position);
			Assert.Equal(60f, Camera.main.fieldOfView, 2);
		}

		[Fact]
		public void EscapeClosesWhatIsOpenFirst_ThenHomeSavesTheTownAndReturnsToTheTitle()
		{
			StartGame();
			OpenFinishedTown();
			// Water dropped at the centre builds a pond on (8,8), the building checked after
			// reopening.
			HostCommands.Drag("Element_Water", 512, 384);
			// The new building's celebration moves the Main panel out for a while.
			HostCommands.Wait(4f);
			HostCommands.Touch(512, 200);
			HostCommands.Move(412, 200);
			HostCommands.Release();
			Vector3 cameraPosition = Camera.main.transform.position;
			HostCommands.Tap("Time");
			HostCommands.Wait(2.1f);

			// A moved-out Main panel takes Escape as its way back, not as Home.
			UIPanel main = City2UI.Instance.GetPanel(UIPanelType.Main);
			// After Escape and 3.5 s, Main is back to Normal and the scene has not changed.
			main.ShowPanel(true, false);
			HostCommands.Key(KeyCode.Escape);
			HostCommands.Wait(3.5f);
			Assert.Equal(UIPanel.UIPanelState.Normal, main.CurrentState);
			Assert.Equal("BuildLevel", SceneManager.GetActiveScene().name);

			GameObject rotationPanel = HostCommands.Find("TutorialRotationPanel");
			// An open tutorial panel is closed by the next Escape, which leaves the scene as it
			// is.
			rotationPanel.SetActive(true);
			HostCommands.Key(KeyCode.Escape);
			Assert.False(rotationPanel.activeSelf);
			Assert.Equal("BuildLevel", SceneManager.GetActiveScene().name);

			// With nothing left open, Escape acts as Home: the town is saved and the title is
			// active within 5 s.
			HostCommands.Key(KeyCode.Escape);
			HostCommands.Wait(5f);
			Assert.Equal(Host.TitleSceneName, SceneManager.GetActiveScene().name);

			// Reopening brings back the pond, the night and the camera position. After 2 s the
			// Time icon shows night at 180 degrees.
			OpenFinishedTown();
			Assert.Equal(BuildingType.Pond, BuildingAt(8, 8).Type);
			Assert.False(City2EnvironmentManager.IsDay);
			Assert.Equal(cameraPosition, Camera.main.transform.position);
			HostCommands.Wait(2f);
			Assert.Equal(180f, HostCommands.Find("Time/Icon").transform.localEulerAngles.z, 1);
		}
	}
}
