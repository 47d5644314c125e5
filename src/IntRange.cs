using System;

/// <summary>
/// An inclusive range of ints set in the inspector: a random value in it and its count of values.
/// </summary>
[Serializable]
public class IntRange
{
	public int LowerBound;
	public int UpperBound;

	public int GetRandomValue()
	{
		return UnityEngine.Random.Range(LowerBound, UpperBound + 1);
	}

	public int GetLength()
	{
		return UpperBound - LowerBound + 1;
	}
}
