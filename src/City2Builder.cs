using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds on the grid with the elements the child drops: the element and the building on the tile
/// pick the recipes, and the biggest recipe whose block of buildings is there is built.
/// </summary>
public class City2Builder
{
	private CombinationManager combinationManager = new CombinationManager();
	private BuildingModelCreater creater = new BuildingModelCreater();

	/// <summary>
	/// Builds what the element makes on the tile under the screen point, for the first tutorial.
	/// </summary>
	public City2Building TutorialBuild(Vector3 screenPosition, ElementType elementType)
	{
		// A rerun of an interrupted tutorial finds its building there already (saved by Home).
		City2Tile tile;
		if (TryGetTileByScreenPosition(screenPosition, out tile) && tile.Building != null)
			return tile.Building;
		return Build(screenPosition, elementType);
	}

	/// <summary>
	/// Drops the element on the tile under the screen point; returns what was built, or null.
	/// </summary>
	public City2Building Build(Vector3 screenPosition, ElementType elementType)
	{
		City2Tile tile;
		if (!TryGetTileByScreenPosition(screenPosition, out tile))
			return null;
		return Build(tile, elementType);
	}

	public City2Building Build(City2Tile tile, ElementType elementType)
	{
		List<CombineResult> results;
		if (!combinationManager.TryFindCombinationResults(TypeOf(tile), elementType, out results))
			return null;
		foreach (CombineResult result in results.OrderByDescending(r => Width(r.combinationType) * Height(r.combinationType)))
		{
			City2Tile[] block;
			BuildingOrientation orientation;
			if (TryFindBlock(tile, result, out block, out orientation))
				return creater.BuildBuilding(result.resultBuilding, block, orientation, false);
		}
		return null;
	}

	/// <summary>
	/// Combine2x1 takes the building's own tiles, and its orientation. A bigger recipe needs a block
	/// of its size holding the tile, its width along x or, turned, along z, every tile of it a
	/// one-tile building of buildingToCheck (bare ground for NONE_BUILDING).
	/// </summary>
	private bool TryFindBlock(City2Tile tile, CombineResult result, out City2Tile[] block, out BuildingOrientation orientation)
	{
		block = null;
		orientation = tile.Building != null ? tile.Building.buildingOrientation : default(BuildingOrientation);
		if (result.combinationType == CombinationType.Combine2x1)
		{
			block = tile.Building != null ? tile.Building.Tiles : new City2Tile[] { tile };
			return true;
		}

		foreach (BuildingOrientation turn in new BuildingOrientation[] { BuildingOrientation.Horizontal, BuildingOrientation.Vertical })
		{
			int width = turn == BuildingOrientation.Horizontal ? Width(result.combinationType) : Height(result.combinationType);
			int height = turn == BuildingOrientation.Horizontal ? Height(result.combinationType) : Width(result.combinationType);
			for (int ox = 0; ox < width; ox++)
			{
				for (int oy = 0; oy < height; oy++)
				{
					List<City2Tile> tiles = new List<City2Tile>();
					for (int x = 0; x < width; x++)
					{
						for (int y = 0; y < height; y++)
						{
							City2Tile blockTile;
							if (City2GridManager.TryGetTile(new TileIndex(tile.Index.x - ox + x, tile.Index.y - oy + y), out blockTile)
								&& TypeOf(blockTile) == result.buildingToCheck
								&& (blockTile.Building == null || blockTile.Building.Tiles.Length == 1))
							{
								tiles.Add(blockTile);
							}
						}
					}
					if (tiles.Count == width * height)
					{
						block = tiles.ToArray();
						orientation = turn;
						return true;
					}
				}
			}
		}
		return false;
	}

	private static BuildingType TypeOf(City2Tile tile)
	{
		return tile.Building != null ? tile.Building.Type : BuildingType.NONE_BUILDING;
	}

	private static int Width(CombinationType type)
	{
		return type == CombinationType.Combine2x1 ? 1 : type == CombinationType.Combine2x2 ? 2 : 3;
	}

	private static int Height(CombinationType type)
	{
		return type == CombinationType.Combine2x2 || type == CombinationType.Combine3x2 ? 2 : 1;
	}

	/// <summary>
	/// The tile where the camera's ray through the screen point meets the ground.
	/// </summary>
	private static bool TryGetTileByScreenPosition(Vector3 screenPosition, out City2Tile tile)
	{
		tile = null;
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane ground = new Plane(Vector3.up, City2GridManager.Root.position);
		float enter;
		return ground.Raycast(ray, out enter) && City2GridManager.TryGetTileByPosition(ray.GetPoint(enter), out tile);
	}
}
