/*
 * Coordinates each animal's two forms: a copy on the UI bar and a scene animal on the map, linked
 * through BoundUiOrSceneAnimal. SpawnUIAnimals fills the bar from the character groups, and
 * DoSpecialLogicAfterSpawnUI then unlocks types for the given buildings, hides locked copies and
 * places a scene animal for each unlocked one through SpawnAnimal. Later building events, saved
 * character data and role-play attach points all create scene animals through the same pool and
 * binding. Initilaize must supply the unlock helper, pool, parent transform and camera before most
 * methods run; only SpawnUIAnimals and GetAnimalsNotInRPM create a pool when none was given.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenvoRix;
using System;

/// <summary>
/// The class will manage the unlock, spawn and despawn of animals
/// under other conditions(Like UI or RPM,alter the save data, etc.)
/// All the methods in this class should be the ones used by others.
/// </summary>
public class City2AnimalManageHelper : MonoBehaviour
{		
	/// <summary>
	/// Raw state ID used only when restoring from save data; the other FSM transitions here use
	/// City2ObjectAnimalState constants.
	/// </summary>
	const int AnimalSceneInRPFromDataStateID = 1010;

	[SerializeField]
	DPPlaneController planeController;

	City2ObjectUnlockHelper unlockHelper;
	
	City2CharactorObjectPool charactorObjectPool;

	Transform  animalsParent;

	City2CameraController mainCamera;

	/// <summary>
	/// Passed with the different-tile limit into every scene animal's
	/// InitializeAnimalAllConfigurationInScene by SpawnAnimal; the Inspector can override the
	/// default of 2.
	/// </summary>
	[SerializeField]
	int AnimalMaxCountOnSameTile = 2;

	[SerializeField]
	int AnimalMaxCountOnDifferentTile = 2;

	List<CharactorType> animalTypeList = new List<CharactorType>();
	
	public DPPlaneController PlaneController{get{return planeController;}}
	
	public void Initilaize(City2ObjectUnlockHelper unlockHelper,City2CharactorObjectPool charactorObjectPool,Transform animalsParent,City2CameraController mainCamera)
	{
		this.unlockHelper=unlockHelper;
		this.charactorObjectPool=charactorObjectPool;
	
		this.animalsParent=animalsParent;
		this.mainCamera=mainCamera;
	}
	
	/// <summary>
	/// Spawns one UI copy per allowed count of each animal type, with no scene behaviour. Types
	/// count as animals only when strictly between CharactorType.Animal and
	/// CharactorType.AnimalOwlLevel2. The first entry outside that range ends the scan of its
	/// group, so for group types [animal A, vehicle B, animal C] only A gets copies.
	/// </summary>
	public void SpawnUIAnimals(List<BuildingType> buildTypeList=null)
	{
		if(charactorObjectPool==null)
		{
			charactorObjectPool=new City2CharactorObjectPool();	
		}
		
		City2Animal uIAnimal=null;
		
		for(int i=0;i<City2ObjectHelper.CharactorGroups.Length;i++)
		{
				for(int j=0;j<City2ObjectHelper.CharactorGroups[i].propertise.Length;j++)
				{
						// The type is read from the first prefab of the entry.
						CharactorType animalType=City2ObjectHelper.CharactorGroups[i].propertise[j].prefabCharactor[0].GetComponent<City2Charactor>().Type;
						if(animalType>CharactorType.Animal && animalType<CharactorType.AnimalOwlLevel2)	
						{
								// Each copy records its loop index, so MaxCount 3 yields copies
								// indexed 0, 1 and 2; SpawnAnimal later copies this index to a
								// newly bound scene animal.
								for(int k=0;k<City2ObjectHelper.CharactorGroups[i].propertise[j].MaxCount;k++)
								{
										City2Charactor pooledUIAnimal=charactorObjectPool.EnableOrSpawnAnimals(animalType,true);
									
										if(pooledUIAnimal!=null)
										{		
												GameObject uIAnimalObject=pooledUIAnimal.gameObject;
											
												if(uIAnimalObject!=null)
												{
														uIAnimal=pooledUIAnimal as City2Animal;
														
														City2UI.Instance.InitializeUIAnimal(uIAnimal);
														
														uIAnimal.IsUICopy=true;
														
														uIAnimal.enabled=false;
											
														uIAnimal.RpmAnimal.enabled=false;
														// The role-play component is disabled and torn down,
														// so a UI copy only runs the UI state set below.
														uIAnimal.RpmAnimal.OnDestructor();
														
														uIAnimal.AnimalUIHelper.ResetUIAnimalAllConfiguration();

														uIAnimalObject.SetActive(true);
														
														uIAnimal.AnimalFSMHelper.SetTransitionStateID(City2ObjectAnimalState.AnimalUIStateID);

														uIAnimal.RenderHelper.SetRenderInUI();
														
														uIAnimal.SetAnimalIndexInCurrentType(k);
												}
										}
								}
						}
						else
						{
							break;
						}
				}
		}
		
		// Runs even with a null list, so the bar is always re-sorted after spawning.
		DoSpecialLogicAfterSpawnUI(buildTypeList);
	}
	
	/// <summary>
	/// Unlocks run before the check loop so IsUnlockedTypeOfAnimal sees the new types. Locked UI
	/// copies are hidden; each unlocked copy gets a scene animal at the origin. With a null list
	/// nothing is unlocked or spawned, and only the sort runs.
	/// </summary>
	void  DoSpecialLogicAfterSpawnUI(List<BuildingType> buildTypeList)
	{
		City2Animal sceneAnimal=null;
			
		if(buildTypeList!=null)
		{
				List<City2Animal> uIAnimalList=charactorObjectPool.GetAllAnimalsOnUI(true);
			
				for(int i=0;i<buildTypeList.Count;i++)
				{
					unlockHelper.UnlockSpecificAnimalTypeByBuildingType(buildTypeList[i]);
				}
				
				for(int i=0;i<uIAnimalList.Count;i++)
				{
					if(!unlockHelper.IsUnlockedTypeOfAnimal(uIAnimalList[i].Type))
					{
							uIAnimalList[i].gameObject.SetActive(false);	
					}
					else
					{
						 	sceneAnimal=SpawnAnimal(Vector3.zero,uIAnimalList[i].Type,uIAnimalList[i]);
					}
				}
		}

		City2UI.Instance.SortingAllUIAnimalOnBar();
	}
	
	/// <summary>
	/// Returns null when no UI animal is given or the pool yields nothing. Any scene animal already
	/// bound to the UI copy is handed to the pool, which may bring it back instead of spawning a
	/// new one. The result is placed and configured for the map, then put into the scene move
	/// state.
	/// </summary>
	public City2Animal SpawnAnimal(Vector3 pos,CharactorType animalType,City2Animal boundAnimalInUI)
	{
		bool oldSceneAnimalAvailable=false;
	
		City2Animal sceneAnimal=null;
		
		if(boundAnimalInUI==null)	
		{
				return sceneAnimal;	
		}
		
		if(boundAnimalInUI.BoundUiOrSceneAnimal!=null)
		{
				// Remembered before the pool call so the index copy below is skipped for an animal
				// that was already bound and keeps its index.
				oldSceneAnimalAvailable=true;
		}
		
		City2Charactor pooledAnimal=charactorObjectPool.EnableOrSpawnAnimals(animalType,false,boundAnimalInUI.BoundUiOrSceneAnimal);
		
		if(pooledAnimal!=null)
		{
								GameObject animalObject=pooledAnimal.gameObject;
								
								if(animalObject!=null)
								{
											sceneAnimal=pooledAnimal as City2Animal;
											
											sceneAnimal.InitializeAnimalAllConfigurationInScene
											(
													animalsParent,
													pos,
													boundAnimalInUI,
													planeController,
													charactorObjectPool,
													AnimalMaxCountOnSameTile,AnimalMaxCountOnDifferentTile,
													mainCamera
											);
									
											sceneAnimal.IsUICopy=false;
			
											City2UI.Instance.InitializeUIAnimal(sceneAnimal);
											
											// A scene animal runs neither the UI helper nor the
											// role-play component.
											sceneAnimal.AnimalUIHelper.enabled=false;
											
											sceneAnimal.RpmAnimal.enabled=false;
											
											sceneAnimal.RpmAnimal.OnDestructor();
										
											sceneAnimal.DpDrag.keepInitialTouchOffset=true;
											
											sceneAnimal.SetColorMode(ColorMode.Normal);
											
											sceneAnimal.SetAnimalToOrignalParent();
											
											animalObject.SetActive(true);

											sceneAnimal.GetComponentInChildren<City2AnimalTransformHelper>().Initialzie(mainCamera,sceneAnimal);
											
											sceneAnimal.AnimalSpeechBubble.IsAllowedBubble=true;
											
											if(!oldSceneAnimalAvailable)
											{
												sceneAnimal.SetAnimalIndexInCurrentType(boundAnimalInUI.IndexOfCurrentType);
											}
											
											// The state change is the last step, after the object
											// is active and its transform helper has the camera.
											sceneAnimal.AnimalFSMHelper.SetTransitionStateID(City2ObjectAnimalState.AnimalSceneMoveStateID);
								}

								// This check runs even when the pool returns an object with no
								// GameObject, in which case sceneAnimal is still null here.
								if(sceneAnimal.BoundUiOrSceneAnimal!=null)
								{
										sceneAnimal.BoundUiOrSceneAnimal.AnimalUIStateSpriteHelper.ToggleBackgroundSpriteState(true);
								}
		}
		
		return sceneAnimal;
	}
	
	//Restore a scene animal from the saved character data
	public City2Animal SpawnAnimalByCharacterData(CharacterData data)
	{
		City2Animal sceneAnimal=null;
		
		// Saved data names a UI copy by type and per-type index; its bound scene animal is the one
		// restored. When no scene animal is bound, nothing is changed and null is returned.
		City2Animal selectedAnimal=charactorObjectPool.TryGetBoundAnimalInUI(data.charactorType,data.indexOfCurrentType);
		
		sceneAnimal=selectedAnimal.BoundUiOrSceneAnimal;
		
		if(sceneAnimal!=null)
		{
			// Goes through the manager's pool, the same object Initilaize received when the
			// manager set this helper up.
			City2CharacterManager.Instance.CharactorObjectPool
			.EnableOrSpawnAnimals(sceneAnimal.Type,false,sceneAnimal);
			
			sceneAnimal.transform.position=data.Pos;
			
			if(QualityHelper.DeviceQuality==DeviceQualityMode.Low)
			{
				// On low-quality devices the flag is set in addition to the saved position.
				sceneAnimal.randomPositionForLowDevice=true;
			}
			
			// State 1010 puts the animal back on the map from its saved spot.
			sceneAnimal
			.AnimalFSMHelper
			.SetTransitionStateID(AnimalSceneInRPFromDataStateID);
			
			//Set all accessories
			for(int i=0;i<data.AttachPointTypes.Length;i++)
			{
				// AttachPointTypes and ItemTypes are parallel arrays: entry i pairs a point type
				// with an item type, and every attach point on the animal of that type is tried.
				for(int j=0;j<sceneAnimal.AnimalAttachPoints.Length;j++)
				{
						GameObject item=null;
					
						if(sceneAnimal.AnimalAttachPoints[j].Type==data.AttachPointTypes[i]
						&&	City2ObjectHelper
						    .TryGetMapSceneRPMItemByType(data.ItemTypes[i],out item))
						{
								var rpmItem=item.GetComponent<IAttachable>();
							
								(rpmItem as RPMItem).Initialize(City2CharacterManager.Instance.AnimalManagerHelper.PlaneController);
								
								// The item records its attach point only when the attach succeeds.
								if(sceneAnimal.AnimalAttachPoints[j].TryAttach(rpmItem,Vector3.zero))
								{
										(rpmItem as RPMItem).ResetItemCurrentAttachedPoint(sceneAnimal.AnimalAttachPoints[j]);
								}
						}
				}
			}
	
			if(sceneAnimal.BoundUiOrSceneAnimal!=null)
			{
					// The UI copy's item display and background are refreshed so the bar matches
					// the restored scene animal.
					sceneAnimal.BoundUiOrSceneAnimal.AnimalUIHelper.UpdateUiAnimalAttachedItems();
					sceneAnimal.BoundUiOrSceneAnimal.AnimalUIStateSpriteHelper.ToggleBackgroundSpriteState(true);
			}
		}
		
		return sceneAnimal;
	}
	
	public bool SpawnRandomRPMAnimalInAttachPoint(AttachPoint attachPoint)
	{
		// Returns false when the current building reports exactly zero space or no animal is
		// available. Otherwise the animal is switched to role-play mode, attached at once,
		// recorded in the building and set to unit scale.
		if(RolePlayScene.CurrentBuilding.GetSpaceLeftInBuilding()==0)
		{
			
			return false;
		}
		
		City2Animal newAnimal=null;
	
		SpawnMoreAnimalsInMapForRPM(out newAnimal);
		
			
		if(newAnimal!=null)
		{
				newAnimal.InitializeAnimalInRPM();
				
				newAnimal.RpmAnimal.ToggleLookAtCamera(false);
				
				attachPoint.TryAttachImmediatly(newAnimal.RpmAnimal,true);
				
				RolePlayScene.CurrentBuilding.TryRecordAnimalInBuilding(newAnimal);
				
				newAnimal.transform.localScale=Vector3.one;
				
				return true;
		}
	
		return false;
	}
	
	//get animals in UI or in Scene
	private void SpawnMoreAnimalsInMapForRPM(out City2Animal newAnimal)
	{
			// The pool chooses the animal; null from it passes straight through as the result.
			City2Animal uiAnimalToCreate=charactorObjectPool.TryGetBoundAnimalInUIOrScene();

			if(uiAnimalToCreate!=null)
			{
				newAnimal=	SpawnAnimal(Vector3.zero,uiAnimalToCreate.Type,uiAnimalToCreate);
			}
			else
			{
				newAnimal=uiAnimalToCreate;
			}
	}
	
	/// <summary>
	/// Always hands back a new list, empty when no map animal qualifies. Enabled and disabled map
	/// animals are both checked, and those in the role-play or berry-planting state are left out.
	/// </summary>
	public void GetAnimalsNotInRPM(out List<City2Animal> updatedList)
	{
			updatedList=new List<City2Animal>();
			
			if(charactorObjectPool==null)
			{
					charactorObjectPool=new City2CharactorObjectPool();	
			}

			if(charactorObjectPool!=null)
			{
					List<City2Animal> mapAnimals=new List<City2Animal>();
					
					mapAnimals.AddRange(charactorObjectPool.GetAllEnableAnimalsOnMapScene());
					
					mapAnimals.AddRange(charactorObjectPool.GetAllDisableAnimalsOnMapScene());
					
					for(int i=0;i<mapAnimals.Count;i++)
					{	
							if(mapAnimals[i].AnimalFSMHelper.FsmSystem.CurrentStateID!=City2ObjectAnimalState.AnimalSceneInRP
							&&	mapAnimals[i].AnimalFSMHelper.FsmSystem.CurrentStateID!=City2ObjectAnimalState.AnimalSceneInPlantBerry)
							{
								updatedList.Add(mapAnimals[i]);
							}
					}
			}
	}

	/// <summary>
	/// Unlocks the building's animal types first, then activates only the hidden UI copies whose
	/// type is now unlocked. Each one gets a scene animal at the building's position, and the bar
	/// is re-sorted after each activation.
	/// </summary>
	public void UpdateAnimalAfterBuilding(BuildingType type,Transform buildTrans)
	{
		List<City2Animal> animalListUI=charactorObjectPool.GetAllAnimalsOnUI(false);
		
		//Unlock animals type rely on building type
		unlockHelper.UnlockSpecificAnimalTypeByBuildingType(type);
		
		for(int i=0;i<animalListUI.Count;i++)
		{
			if(!animalListUI[i].gameObject.activeSelf && unlockHelper.IsUnlockedTypeOfAnimal(animalListUI[i].Type))
			{
					animalListUI[i].gameObject.SetActive(true);	
				
					City2UI.Instance.SortingAllUIAnimalOnBar();
					
					if(animalListUI[i].AnimalUIStateSpriteHelper!=null)
					{
						// The background is cleared here. SpawnAnimal then turns on the background
						// of the scene animal's bound animal.
						animalListUI[i].AnimalUIStateSpriteHelper.ToggleBackgroundSpriteState(false);
					}
					
					SpawnAnimal(buildTrans.position,animalListUI[i].Type,animalListUI[i]);
			}
		}
	}
	
	//Visual and function switch of animal on UI bars
	public void UpdateUIAnimalTriggerAndVisualOnBar(int spaceLeft)
	{
		List<City2Animal> uIAnimalList=charactorObjectPool.GetAllAnimalsOnUI(true);

		if(spaceLeft<=0)
		{
				foreach(City2Animal animal in uIAnimalList)
				{
					animal.ToggleCollider(false);
					
					animal.ToggleAnimalGrey(true);
					
					animal.AnimalUIHelper.ToggleUIActiveState(false);
				}
				
				City2UI.Instance.AnimalsPanel.UIAnimalBar.UpdateAreaChecker(AreaType.Grey);
		}
		else
		{
				foreach(City2Animal animal in uIAnimalList)
				{
					animal.ToggleCollider(true);
					
					animal.ToggleAnimalGrey(false);
					
					animal.AnimalUIHelper.ToggleUIActiveState(true);
				}
				
				City2UI.Instance.AnimalsPanel.UIAnimalBar.UpdateAreaChecker(AreaType.House);
		}
	}
	
	//Toggle UI animals drag event
	public void ToggleUIAnimalDragEvent(bool on)
	{
		List<City2Animal> uIAnimalList=charactorObjectPool.GetAllAnimalsOnUI(true);
		
			foreach(City2Animal animal in uIAnimalList)
			{
				animal.ToggleCollider(on);
				
				animal.AnimalUIHelper.ToggleUIActiveState(on);
			}
	}
	
	public void ToggleAllUIAnimalsSelectedIndication(bool on)
	{
			List<City2Animal> uIAnimalList=charactorObjectPool.GetAllAnimalsOnUI(true);
			
			foreach(City2Animal animal in uIAnimalList)
			{
				if(animal.AnimalUIStateSpriteHelper!=null)
				{
					animal.AnimalUIStateSpriteHelper.ToggleShowSelectedIndication(on);
				}
			}
	}
	
	/// <summary>
	/// Receives the camera zoom distance. Only enabled animals in the animal type range are scaled,
	/// and those lacking a transform helper or set to ignore camera-distance scaling are skipped.
	/// </summary>
	public void ScaleAllEnabledAnimals(float camDis)
	{
		foreach (CharactorType chaType in charactorObjectPool.EnabledObjectsDictionary.Keys) 
		{
				if(chaType>CharactorType.Animal && chaType<CharactorType.AnimalOwlLevel2)	
				{
					foreach(City2Animal animal in charactorObjectPool.EnabledObjectsDictionary[chaType])
					{
						if(animal!=null && animal.TransformHelper!=null && animal.IgnoreCameraDistanceScaling==false)
						{
							animal.TransformHelper.AdjustAnimalScale(camDis);
						}
					}
				}
		}
	}
	
	//Animals Celebrate when building new build
	public void OnAnimalsCelebrateNewBuilding(Transform targetTrans)
	{
			// Only animals in the scene move state take part. Each is pointed at the building and
			// switched to the celebrate state.
			List<City2Animal> animalList=GetEnabledAnimals();
			
			if(animalList.Count>0)
			{
					for(int i=0;i<animalList.Count;i++)
					{
							animalList[i].TransformHelper.TargetGameObject=targetTrans.gameObject;
						
							animalList[i].AnimalFSMHelper.SetTransitionStateID(City2ObjectAnimalState.AnimalSceneCelbrateStateID);
					}
					
					// The two Range picks are independent, so the same animal can play both
					// sounds; with one animal, both picks are index 0.
					animalList[UnityEngine.Random.Range(0,animalList.Count)].SoundHelper.PlaySound("Excited");
					
					animalList[UnityEngine.Random.Range(0,animalList.Count)].SoundHelper.PlaySound("Excited");
			}
	}

	/// <summary>
	/// Same type range as ScaleAllEnabledAnimals, but keeps only animals whose FSM is in the scene
	/// move state and whose helpers exist.
	/// </summary>
	private List<City2Animal> GetEnabledAnimals()
	{
		List<City2Animal > enableAnimals=new List<City2Animal>();
		
		foreach (CharactorType chaType in charactorObjectPool.EnabledObjectsDictionary.Keys) 
		{
				if(chaType>CharactorType.Animal && chaType<CharactorType.AnimalOwlLevel2)	
				{
					foreach(City2Animal animal in charactorObjectPool.EnabledObjectsDictionary[chaType])
					{
						if(animal!=null && animal.TransformHelper!=null && animal.AnimalFSMHelper!=null)
						{
							if(animal.AnimalFSMHelper.FsmSystem.CurrentStateID==City2ObjectAnimalState.AnimalSceneMoveStateID  )
							{
									enableAnimals.Add(animal);
							}
						}
					}
				}
		}
		
		return enableAnimals;
	}
}
