using System.Collections.Generic;

/// <summary>
/// Node of the road or rail graph. Links inside the building are authored; slot [0] of
/// ValidNeighborsOutBuilding, where present, is the way onto the next tile and is relinked by the
/// sub-models.
/// </summary>
public class City2PathNode : City2Node
{
	public List<City2Node> ValidNeighborsInBuilding = new List<City2Node>();
	public List<City2Node> ValidNeighborsOutBuilding = new List<City2Node>();
	public bool HasSwitch;

	public bool bSWitchOn { get; set; }
}
