using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes role-play items from its prefabs at its spawn position and keeps count of them.
/// </summary>
public class RPMItemGenerator : MonoBehaviour
{
	[SerializeField]
	private RPMItem[] prefabs;

	/// <summary>Where new items appear; the generator itself when not set.</summary>
	[SerializeField]
	private Transform spawnPosition;

	/// <summary>How many counted items the room may hold.</summary>
	[SerializeField]
	protected int prefabLimit = 10;

	private int currentItemCount;

	private List<RPMItem> generatedItems = new List<RPMItem>();

	public void SetSpawnPosition(Transform position)
	{
		spawnPosition = position;
	}

	protected RPMItem DoGenerate()
	{
		return DoGenerate(true, true);
	}

	/// <summary>
	/// Makes one item under the generator, at the spawn position: a random prefab or the first one,
	/// counted or not. Inside a house it is made draggable on the house's plane.
	/// </summary>
	public RPMItem DoGenerate(bool randomPrefab, bool countItem)
	{
		RPMItem prefab = randomPrefab ? prefabs[Random.Range(0, prefabs.Length)] : prefabs[0];
		Transform at = spawnPosition != null ? spawnPosition : transform;

		RPMItem item = Instantiate<RPMItem>(prefab);
		item.transform.parent = transform;
		item.transform.position = at.position;
		item.transform.rotation = at.rotation;

		if (RolePlayScene.CurrentHouse != null && RolePlayScene.CurrentHouse.DraggingPlane != null)
		{
			item.Initialize(RolePlayScene.CurrentHouse.DraggingPlane);
		}

		generatedItems.Add(item);
		if (countItem)
		{
			currentItemCount++;
		}
		return item;
	}

	/// <summary>
	/// Destroys the items made so far and starts counting from zero.
	/// </summary>
	public void ResetGenerator()
	{
		for (int i = 0; i < generatedItems.Count; i++)
		{
			if (generatedItems[i] != null)
			{
				Destroy(generatedItems[i].gameObject);
			}
		}
		generatedItems.Clear();
		currentItemCount = 0;
	}

	protected int GetCurrentItemCount()
	{
		return currentItemCount;
	}

	protected bool CheckIfPrefabLimitReached()
	{
		return currentItemCount >= prefabLimit;
	}

	protected void SubtractOneFromCurrentCount()
	{
		if (currentItemCount > 0)
		{
			currentItemCount--;
		}
	}
}
