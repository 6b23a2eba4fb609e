using System;
using UnityEngine;

/// <summary>
/// One model of a sub-model: the object, its rotation and the tile it stands on.
/// </summary>
[Serializable]
public class SubModel
{
	public GameObject Model;
	public Vector3 EularAngle;
	public City2Tile Tile;

	public SubModel(GameObject model, Vector3 eularAngle, City2Tile tile)
	{
		Model = model;
		EularAngle = eularAngle;
		Tile = tile;
	}
}
