using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Puts a lost animal (its building or bus gone, or restored from save data) back on the map: it
/// is unbound, shown at its map scale and walks on from the nearest node, or from a random one on
/// low-quality devices.
/// </summary>
public class FSMStateAnimal_Reset : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_Reset(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = 1010;
	}

	public override void DoBeforeEntering()
	{
		if (animal.BoundBuilding != null)
		{
			animal.BoundBuilding.TryRemoveAnimalInBuilding(animal);
			animal.BoundBuilding = null;
		}

		animal.BoundCharactor = null;
		animal.TransformHelper.EnterTrans = null;
		animal.TransformHelper.ExitTrans = null;
		animal.TransformHelper.TargetWaterNode = null;

		// A boarding's shrink may still be running.
		animal.transform.DOKill();
		animal.IgnoreCameraDistanceScaling = false;
		animal.TransformHelper.ScaleAnimalByCameraDistance();

		if (animal.randomPositionForLowDevice)
		{
			animal.randomPositionForLowDevice = false;
			PlaceOnRandomEdgeNode();
		}
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
		animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
	}

	private void PlaceOnRandomEdgeNode()
	{
		List<City2EdgeNode> nodes = new List<City2EdgeNode>();
		City2Building[] buildings = City2DataManager.BuildingRecorder.GetBuildings();

		for (int i = 0; i < buildings.Length; i++)
		{
			if (buildings[i] != null && buildings[i].edgeNodesHelper != null)
			{
				nodes.AddRange(buildings[i].edgeNodesHelper.Nodes);
			}
		}

		if (nodes.Count > 0)
		{
			animal.transform.position = nodes[Random.Range(0, nodes.Count)].transform.position;
		}
	}
}
