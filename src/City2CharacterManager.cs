/*
 * Serves as the static access point that builds one character object pool and shares it, along
 * with the unlock helper, parent transforms and camera, with the road, rail, animal and bubble
 * helper components on the same GameObject. After Initilaize, building-recorder add and remove
 * events drive vehicle and train updates, camera zoom drives animal scaling, and finished building
 * replacements drive animal unlocking and celebration. OnDestroy takes these handlers off and
 * clears the instance it holds.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// This class is used to manage the function in City2 including vehicle ,train and animal
/// All the methods in this class should be the one used by other classes.
/// </summary>
public class City2CharacterManager : MonoBehaviour {


		/// <summary>
		/// Signature of the public EnterRolePlayScene delegate field: a building paired with an
		/// animal.
		/// </summary>
		public delegate void EnterRolePlaySceneHandle(City2Building building,City2Animal animal);
		
		private static City2CharacterManager instance;
	
		City2ObjectUnlockHelper unlockHelper;
	
		City2RoadVehicleHelper roadVehicleHelper;
		
		City2RailVehicleHelper	railVehicleHelper;
		
		City2AnimalManageHelper	animalManagerHelper;
		
		City2CharactorObjectPool charactorObjectPool;
		
		City2AnimalBubbleHelper animalBubbleHelper;
	
		City2CameraController mainCamera;
	
		City2GridManager gridManger;
		
		[SerializeField]
		Transform animalsParent;
		
		[SerializeField]
		Transform trafficsParent;

		public EnterRolePlaySceneHandle EnterRolePlayScene;
	
		public static City2CharacterManager Instance{ get {return instance;}}
	
		public City2RoadVehicleHelper RoadVehicleHelper {get{return roadVehicleHelper;}}
		
		public City2AnimalManageHelper AnimalManagerHelper {get{return animalManagerHelper;}}
	
		public City2CharactorObjectPool CharactorObjectPool {get{return charactorObjectPool;}}
	
		public City2ObjectUnlockHelper UnlockHelper{ get{return unlockHelper;}}
		
		public Transform AnimalsParent{ get{return animalsParent;}}
	
		/// <summary>
		/// The first instance to wake keeps the slot; later ones never replace it.
		/// </summary>
		void Awake(){
			if(instance==null){
					instance=this;
			}
		}
	
	
		/// <summary>
		/// The pool is created before the helpers are initialised so that road, rail and animal
		/// helpers all receive the same pool. Each call builds a new pool and re-initialises every
		/// helper with it. All four helper components are expected on this GameObject.
		/// </summary>
		public void Initilaize(City2GridManager gridManger, City2ObjectUnlockHelper unlockHelper,City2CameraController cameraController)
	{
				if(instance==null){
						instance=this;
				}
	
				this.gridManger=gridManger;
				
				this.unlockHelper=unlockHelper;

				mainCamera=cameraController;

				charactorObjectPool=new City2CharactorObjectPool();

				roadVehicleHelper=GetComponent<City2RoadVehicleHelper>();
				
				railVehicleHelper=GetComponent<City2RailVehicleHelper>();
				
				animalManagerHelper=GetComponent<City2AnimalManageHelper>();
				
				animalBubbleHelper=GetComponent<City2AnimalBubbleHelper>();
				
				animalBubbleHelper.Initialize(this);
				
				roadVehicleHelper.Initilaize(unlockHelper,charactorObjectPool,trafficsParent);
				
				railVehicleHelper.Initilaize(unlockHelper,charactorObjectPool,trafficsParent);
				
				animalManagerHelper.Initilaize(unlockHelper,charactorObjectPool,animalsParent,mainCamera);
				
				// Zoom events drive animal scaling. Each handler is removed before it is added, so
				// re-initialising adds none twice; OnDestroy removes them all.
				cameraController.OnCameraZoom-=animalManagerHelper.ScaleAllEnabledAnimals;
				cameraController.OnCameraZoom+=animalManagerHelper.ScaleAllEnabledAnimals;

				City2DataManager.BuildingRecorder.OnUpdateAddActiveBuilding-=OnAddNewBuilding;
				City2DataManager.BuildingRecorder.OnUpdateAddActiveBuilding+=OnAddNewBuilding;
	
				City2DataManager.BuildingRecorder.OnUpdateRemoveActiveBuilding-=OnRemoveNewBuilding;
				City2DataManager.BuildingRecorder.OnUpdateRemoveActiveBuilding+=OnRemoveNewBuilding;
				
				BuildingModelCreater.OnFinshReplaceAndBuildBuilding-=OnUpdateBuildingInGame;
				BuildingModelCreater.OnFinshReplaceAndBuildBuilding+=OnUpdateBuildingInGame;
		}
	
		/// <summary>
		/// The camera and recorder are checked for null because they may be absent when this object
		/// is destroyed. The instance is cleared only when it points at this object.
		/// </summary>
		void OnDestroy(){
			// Every instance takes off the handlers its set-up added.
			BuildingModelCreater.OnFinshReplaceAndBuildBuilding-=OnUpdateBuildingInGame;
			if(mainCamera!=null){
				mainCamera.OnCameraZoom-=animalManagerHelper.ScaleAllEnabledAnimals;
			}
			if(City2DataManager.BuildingRecorder!=null){
				City2DataManager.BuildingRecorder.OnUpdateAddActiveBuilding-=OnAddNewBuilding;
				City2DataManager.BuildingRecorder.OnUpdateRemoveActiveBuilding-=OnRemoveNewBuilding;
			}
			if(instance==this){
				instance=null;
			}
		}
	
		/// <summary>
		/// Apply the save data
		/// </summary>
		public void ApplySaveData(CharacterData[] datas)
		{
				
		}
	
		/// <summary>
		/// Get the save data
		/// </summary>
		public CharacterData[] GetSaveData()
		{
				// Returns an array of length one whose element keeps its default value.
				return new CharacterData[1];
		}

		/// <summary>
		/// Clean the save data
		/// </summary>
		public void CleanSaveData()
		{
		}
		
		/// <summary>
		/// The road list is fetched once and shared by the special, normal and all-vehicle steps,
		/// in that order. The rail update receives the building's transform.
		/// </summary>
		private void OnAddNewBuilding(BuildingType buildingType,Transform  trans)
		{
			 List<City2Building> roadList=roadVehicleHelper.GetAllRoadsList();

			 roadVehicleHelper.SpawnSpecialTrafficBySpecialBuilding(buildingType,roadList);
			
			 roadVehicleHelper.SpawnNormalTrafficByNormalBuilding(buildingType,roadList);
			 
			 roadVehicleHelper.SpawnAllVehicles(buildingType,roadList);
			 
			 railVehicleHelper.UpdateTrainByRail(buildingType,trans);
		}
		
		private void OnRemoveNewBuilding(BuildingType buildingType,Transform  trans)
		{
			 // Mirrors OnAddNewBuilding with removal calls, and ends with the same rail update.
			 List<City2Building> roadList=roadVehicleHelper.GetAllRoadsList();

			 roadVehicleHelper.RemoveSpecialTrafficBySpecialBuilding(buildingType,roadList);
			
			 roadVehicleHelper.RemoveNormalTrafficByNormalBuilding(buildingType,roadList);
			 
			 roadVehicleHelper.RemoveAllVehicles(buildingType,roadList);
			 
			 railVehicleHelper.UpdateTrainByRail(buildingType,trans);
		}
		
		public void OnUpdateBuildingInGame(BuildingType type,Transform buildTrans,bool isFromSaveData,bool isCurrentBuidingUnLocked)
		{			
				// Loads from save data change nothing here. Animals are unlocked and spawned for
				// any new building, while celebration and the encyclopedia update happen only when
				// the building was not already unlocked.
				if(!isFromSaveData)
				{
							animalManagerHelper.UpdateAnimalAfterBuilding(type,buildTrans);
						
							if(!isCurrentBuidingUnLocked)
							{
									animalManagerHelper.OnAnimalsCelebrateNewBuilding(buildTrans);
								
									EncyclopediaCombination.OnUpdateBuildingInGame(type,buildTrans,isFromSaveData);
							}
				}
		}

		/// <summary>
		/// Deactivating the shared parent hides every vehicle under it at once.
		/// </summary>
		public void ToggleVehiclesParent(bool on)
		{
				if(on)
				{
					trafficsParent.gameObject.SetActive(true);
				}
				else
				{
					trafficsParent.gameObject.SetActive(false);
				}
		}
	
		/// <summary>
		/// Repeats the helper set-up without subscribing to any event. The unlock helper and camera
		/// passed to the helpers are whatever the fields already hold, so they are null on an
		/// instance that never ran Initilaize.
		/// </summary>
		public void InitilaizeInEditor()
		{
				if(instance==null){
						instance=this;
				}
	
			
	
				charactorObjectPool=new City2CharactorObjectPool();
	
				roadVehicleHelper=GetComponent<City2RoadVehicleHelper>();
				
				railVehicleHelper=GetComponent<City2RailVehicleHelper>();
				
				animalManagerHelper=GetComponent<City2AnimalManageHelper>();
				
				animalBubbleHelper=GetComponent<City2AnimalBubbleHelper>();
				
				animalBubbleHelper.Initialize(this);
				
					roadVehicleHelper.Initilaize(unlockHelper,charactorObjectPool,trafficsParent);
				
				railVehicleHelper.Initilaize(unlockHelper,charactorObjectPool,trafficsParent);
				
				animalManagerHelper.Initilaize(unlockHelper,charactorObjectPool,animalsParent,mainCamera);
	}
	

}
