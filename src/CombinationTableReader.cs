using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads a combination table from the text file CombinationTable_&lt;type&gt;.txt beside the game's
/// assembly: one term a line, "original element combination buildingToCheck result", with '#'
/// starting a comment line.
/// </summary>
public class CombinationTableReader
{
	public CombinationTable ReadCombinationTable(CombinationTableType type)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "CombinationTable_" + type + ".txt");
		List<CombinationTerm> terms = new List<CombinationTerm>();
		foreach (string line in File.ReadAllLines(path))
		{
			string term = line.Trim();
			if (term.Length == 0 || term.StartsWith("#"))
				continue;
			string[] fields = term.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			CombineResult result = new CombineResult(Enum.Parse<CombinationType>(fields[2]), Enum.Parse<BuildingType>(fields[3]), Enum.Parse<BuildingType>(fields[4]));
			terms.Add(new CombinationTerm(Enum.Parse<BuildingType>(fields[0]), Enum.Parse<ElementType>(fields[1]), result));
		}
		return new CombinationTable() { Type = type, Table = terms.ToArray() };
	}
}
