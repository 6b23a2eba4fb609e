/// <summary>
/// A rail graph node; City2RailNodesHelper gathers these from building models.
/// </summary>
public class City2RailNode : City2PathNode
{
}
