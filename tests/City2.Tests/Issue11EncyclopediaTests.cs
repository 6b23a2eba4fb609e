/*
 * These tests drive the town's encyclopedia page and the celebration for a new building through
 * taps, drags and waits, then check transforms, active states, colours and camera values. Each
 * test first calls OpenTown, which saves the tutorial progress, picks map "Map0" and loads the
 * BuildLevel scene. Find, SelectedX and DragTown are shared probes. The selection marker's x tells
 * which entry is chosen. A drag of the town tells whether the town still takes input.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace City2.Tests
{
	/// <summary>Issue 11: the encyclopedia (open and close, recipes, animals) and the new-building celebration.</summary>
	public class Issue11EncyclopediaTests : TestWorld
	{
		/// <summary>
		/// The town with the tutorials' progress saved.
		/// </summary>
		BuildLevel OpenTown(bool buildTutorialDone = true)
		{
			StartGame();
			TutorialState state = buildTutorialDone ? TutorialState.finish : TutorialState.none;
			// The save is written before the scene loads. All three tutorial states get the same
			// value, so the flag gives either every tutorial finished or none started.
			new SaveData.SaveDataManager(SaveData.DataSaveType.JSON).WriteSaveData(new TutorialSaveData { BMState = state, AnimalState = state, ElementState = state }, "Tutorial.json");
			City2DataManager.CurrentMapInfo = new City2MapInfo { ID = "Map0" };
			SceneManager.LoadScene("BuildLevel");
			HostCommands.Wait(1f);
			return Object.FindObjectOfType<BuildLevel>();
		}

		static Transform Find(string name)
		{
			// The last test expects HostCommands.Find to throw ArgumentException for a name that
			// is not there, so this helper throws too rather than returning null.
			return HostCommands.Find(name).transform;
		}

		static float SelectedX()
		{
			// The marker's x is compared, to two decimals, with an entry's x to tell which entry
			// is selected.
			return Find("Encyclopedia/PageGroup/Selected").position.x;
		}

		static void DragTown()
		{
			// This is a horizontal drag of 400 pixels, from (300, 150) to (700, 150). Tests
			// compare the main camera's position before and after it.
			HostCommands.Touch(300, 150);
			HostCommands.Move(700, 150);
			HostCommands.Release();
		}

		[Fact]
		public void OpenDropsInAndBlocksTheTown_CloseRestoresIt_ReopeningChoosesTheLastBuilding()
		{
			OpenTown();
			Transform page = Find("Encyclopedia");
			float fieldOfView = Camera.main.fieldOfView;
			Assert.False(page.gameObject.activeSelf);

			HostCommands.Tap("EncyclopediaButton");
			HostCommands.Wait(0.1f);
			// Just after the tap the page is still dropping in, with a local y between 1 and 16.
			// One second later it rests at 0.
			Assert.InRange(page.localPosition.y, 1f, 16f);
			HostCommands.Wait(1f);
			Assert.Equal(0f, page.localPosition.y, 2);
			// While the page is open the main camera's field of view is 1. The value saved above
			// is checked again after closing.
			Assert.Equal(1f, Camera.main.fieldOfView);
			Assert.True(Find("EncyclopediaCamera").gameObject.activeInHierarchy);
			Assert.Equal(Find("Encyclopedia_House").position.x, SelectedX(), 2);

			Vector3 cameraPosition = Camera.main.transform.position;
			DragTown();
			// The camera does not move while the page is open, so the town is blocked.
			Assert.Equal(cameraPosition, Camera.main.transform.position);

			// Road is chosen before closing, so that reopening can show the choice was remembered.
			HostCommands.Tap("Encyclopedia_Road");
			HostCommands.Tap("CloseButton");
			HostCommands.Wait(0.6f);
			Assert.False(page.gameObject.activeSelf);
			Assert.False(Find("EncyclopediaCamera").gameObject.activeInHierarchy);
			Assert.Equal(fieldOfView, Camera.main.fieldOfView);
			DragTown();
			// After closing, the same drag moves the camera again.
			Assert.NotEqual(cameraPosition, Camera.main.transform.position);

			HostCommands.Tap("EncyclopediaButton");
			HostCommands.Wait(1.1f);
			Assert.Equal(Find("Encyclopedia_Road").position.x, SelectedX(), 2);
			// The remembered road is rebuilt into the recipe, and its clone is the slot's second
			// child.
			Assert.Equal("Encyclopedia_Road(Clone)", Find("Combination/FirstBuild/Slot").GetChild(1).name);
		}

		[Fact]
		public void ChoosingShowsTheRecipeInItsLayout_LockedGreyed_UnlockedPopsIn_AnAnimalShowsItsBuildings()
		{
			BuildLevel level = OpenTown();
			// A Transport building is placed first. The road entry, made of Transport alone, is
			// then expected to be unlocked.
			level.city2Builder.Build(Tile(8, 8), ElementType.Transport);
			HostCommands.Tap("EncyclopediaButton");
			HostCommands.Wait(1.1f);
			Transform combination = Find("Encyclopedia/Combination");
			// This locked colour is what the slot backgrounds of still-locked parts are compared
			// with below.
			Color locked = combination.GetComponent<EncyclopediaCombination>().lockedBGColor;

			// Road is unlocked and made of an element alone: "= Transport", popping in piece by piece.
			HostCommands.Tap("Encyclopedia_Road");
			Transform firstBuild = combination.Find("FirstBuild");
			// Right after the tap the recipe is still popping in, with a scale under 0.9. A second
			// later it is at full size.
			Assert.InRange(firstBuild.localScale.x, 0f, 0.9f);
			Assert.False(combination.Find("AddIcon").gameObject.activeSelf);
			Assert.False(combination.Find("SecondOne/Slot").gameObject.activeSelf);
			Assert.True(combination.Find("ElementEqual/Element_Transport").gameObject.activeSelf);
			HostCommands.Wait(1f);
			Assert.Equal(1f, firstBuild.localScale.x, 2);
			Assert.Equal(1f, combination.Find("ElementEqual").localScale.x, 2);

			// Railroad is locked, Road + Transport: the road's place shows the placeholder, the element the lock.
			HostCommands.Tap("Encyclopedia_Railroad");
			HostCommands.Wait(0.1f);
			Transform slot = combination.Find("SecondOne/Slot");
			Assert.Equal("Encyclopedia_Railroad(Clone)", firstBuild.GetChild(0).GetChild(1).name);
			Assert.Equal(1, slot.childCount);
			Assert.True(slot.Find("bg/Wikipedia interface_Building").gameObject.activeSelf);
			Assert.Equal(locked, slot.Find("bg/Wikipedia interface_Normal_01").GetComponent<SpriteRenderer>().color);
			Assert.True(combination.Find("AddIcon").gameObject.activeSelf);
			Assert.True(combination.Find("ElementAdd/lock").gameObject.activeSelf);
			Assert.False(combination.Find("ElementAdd/Element_Transport").gameObject.activeSelf);
			// Only 0.1 s after choosing railroad the first slot is already at full scale, unlike
			// the road's pop-in above.
			Assert.Equal(1f, firstBuild.localScale.x, 2);

			// The hippo: its copy, and the house that unlocks it, still locked.
			HostCommands.Tap("Encyclopedia_Hippo");
			Assert.False(combination.gameObject.activeSelf);
			Transform view = Find("Encyclopedia/AnimalView");
			Assert.True(view.gameObject.activeSelf);
			// The animal shown in the view has its collider turned off.
			Assert.False(view.Find("AnimalPos/animal").GetComponent<Collider>().enabled);
			Transform unlock = view.Find("Unlock0/Slot");
			// Only one unlocking building is expected, so the second slot is hidden. The first
			// holds a house with the locked background.
			Assert.False(view.Find("Unlock1/Slot").gameObject.activeSelf);
			Assert.Equal(BuildingType.House, unlock.Find("building").GetComponent<EncyclopediaBuilding>().buildingType);
			Assert.Equal(locked, unlock.Find("bg/Wikipedia interface_Normal_01").GetComponent<SpriteRenderer>().color);
			Assert.Equal(Find("Encyclopedia_Hippo").position.x, SelectedX(), 2);

			HostCommands.Tap("Encyclopedia_Hippo");
			HostCommands.Wait(0.1f);
			// Tapping the hippo a second time still leaves exactly one animal copy under
			// AnimalPos.
			Assert.Single(view.Find("AnimalPos").GetComponentsInChildren<EncyclopediaAnimal>());

			// Two drags scroll the page past its end, which springs back to the last entry's edge; then
			// the school: a block of two by two houses + Civic.
			float y = HostCommands.ScreenPointOf(HostCommands.Find("ScrollBG")).y;
			HostCommands.Drag("ScrollBG", 0, y);
			HostCommands.Drag("ScrollBG", 0, y);
			HostCommands.Wait(0.5f);
			// After the spring-back the content's end lines up with the page bound to two
			// decimals.
			Assert.Equal(Find("Encyclopedia/Bound2").position.x, Find("PageGroup/ContentEnd").position.x, 2);
			HostCommands.Tap("Encyclopedia_School");
			HostCommands.Wait(0.1f);
			Transform block = combination.Find("SecondTwoTwo");
			Assert.Equal(4, block.childCount);
			foreach (Transform house in block)
			{
				Assert.True(house.gameObject.activeSelf);
				Assert.True(house.Find("bg/Wikipedia interface_Building").gameObject.activeSelf);
			}
			Assert.False(combination.Find("SecondOne/Slot").gameObject.activeSelf);
			Assert.True(combination.Find("ElementAdd/lock").gameObject.activeSelf);
			// Choosing a building hides the animal view again.
			Assert.False(view.gameObject.activeSelf);
		}

		[Fact]
		public void TheFirstBuildingOfATypeSendsConfettiAndAnIconToTheHomeButton()
		{
			BuildLevel level = OpenTown();
			City2Building house = level.city2Builder.Build(Tile(8, 8), ElementType.Civic);
			HostCommands.Wait(0.02f);
			// After one 0.02 s wait the confetti is at the new building's position. Its particles
			// are on the "Tile" layer.
			Assert.Equal(house.transform.position, Find("FX_Confetti(Clone)").position);
			Assert.Equal(LayerMask.NameToLayer("Tile"), Find("FX_Confetti(Clone)/Particles").gameObject.layer);
			FlyToEncyclopedia icon = Object.FindObjectOfType<FlyToEncyclopedia>();
			// The flying icon is placed under the UI root while the main panel stays shown.
			Assert.Equal(City2UI.Instance.transform, icon.transform.parent);
			Assert.Equal(UIPanel.UIPanelState.Show, City2UI.Instance.GetPanel(UIPanelType.Main).CurrentState);

			Transform aim = Find("FlyAim");
			Transform light = Find("BM_HomeLabel_01/Button_Light");
			float nearest = float.MaxValue;
			float bounce = 0f;
			// The loop runs at most 150 steps while the icon still exists. It records the icon's
			// nearest approach to FlyAim and how far Button_Light's x scale rises above 1, which
			// is the button's bounce.
			for (int i = 0; i < 150 && icon != null; i++)
			{
				nearest = Mathf.Min(nearest, Vector3.Distance(icon.transform.position, aim.position));
				bounce = Mathf.Max(bounce, light.localScale.x - 1f);
				EngineHost.Step();
			}
			// The check uses == rather than Assert.Null, so a destroyed icon counts as gone under
			// Unity's object equality.
			Assert.True(icon == null);
			Assert.True(nearest < 0.5f);
			Assert.True(bounce > 0.05f);

			// A second Civic building sends no icon, because only the first of a type is
			// celebrated.
			level.city2Builder.Build(Tile(5, 5), ElementType.Civic);
			HostCommands.Wait(0.02f);
			Assert.Null(Object.FindObjectOfType<FlyToEncyclopedia>());
		}

		[Fact]
		public void NoCelebrationBeforeTheBuildTutorialIsDone()
		{
			// With the tutorial states left at none, building Water gives neither an icon nor
			// confetti. The confetti check relies on Find throwing for a missing object.
			BuildLevel level = OpenTown(false);
			level.city2Builder.Build(Tile(3, 3), ElementType.Water);
			HostCommands.Wait(0.02f);
			Assert.Null(Object.FindObjectOfType<FlyToEncyclopedia>());
			Assert.Throws<System.ArgumentException>(() => HostCommands.Find("FX_Confetti(Clone)"));
		}
	}
}
