/// <summary>
/// A road node with a serialized IsExitTunnelNode flag, set per node.
/// </summary>
public class City2TunnelRoadNode : City2RoadNode
{
	public bool IsExitTunnelNode;
}
