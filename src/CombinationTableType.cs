/// <summary>
/// Its name builds the file CombinationTable_Core.txt that CombinationTableReader loads.
/// </summary>
public enum CombinationTableType
{
	Core
}
