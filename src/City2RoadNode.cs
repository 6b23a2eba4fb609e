/// <summary>
/// A road graph node; City2RoadNodesHelper gathers these from building models.
/// </summary>
public class City2RoadNode : City2PathNode
{
}
