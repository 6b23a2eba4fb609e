/// <summary>
/// Every kind of building, ground and track piece of the town. ToString() names the interior scene
/// of an enterable building. None is first, so an unset value means no building.
/// </summary>
public enum BuildingType
{
	None,
	NONE_BUILDING,
	C1_None,
	Empty,
	Beach,
	Pond,
	Road,
	DecoratedRoad,
	Tunnel,
	Bridge,
	GoldenPandaBridge,
	Railroad,
	RailTunnel,
	GoldenPandaTrainBridge,
	RailCrossing,
	TrainStation,
	Harbour,
	BusStop,
	House,
	School,
	Airport
}
