/// <summary>
/// A rail node with a serialized IsExitTunnelNode flag, set per node.
/// </summary>
public class City2TunnelRailNode : City2RailNode
{
	public bool IsExitTunnelNode;
}
