using UnityEngine;

/// <summary>
/// Builds on the grid with the elements the child drops.
/// </summary>
public class City2Builder
{
	/// <summary>
	/// Builds what the element makes on the tile under the screen point, for the first tutorial.
	/// </summary>
	public City2Building TutorialBuild(Vector3 screenPosition, ElementType elementType)
	{
		// TODO: The town: grid, building with elements, roads and rails that connect, the building registry, saving the town
		return null;
	}
}
