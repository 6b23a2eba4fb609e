using System.Collections.Generic;

/// <summary>
/// Hands out the entries of a list in random order, each once, before starting over.
/// </summary>
public class RandomList<T>
{
	private List<T> entries;
	private List<T> left = new List<T>();

	public RandomList(List<T> entries)
	{
		this.entries = new List<T>(entries);
	}

	public T GetAny()
	{
		if (left.Count == 0)
		{
			left.AddRange(entries);
		}
		int index = UnityEngine.Random.Range(0, left.Count);
		T entry = left[index];
		left.RemoveAt(index);
		return entry;
	}
}
