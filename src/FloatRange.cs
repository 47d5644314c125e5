using System;
using UnityEngine;

/// <summary>
/// An inclusive range of floats set in the inspector: a random value in it, the value at a degree
/// (0..1) of it, and the degree of a value.
/// </summary>
[Serializable]
public class FloatRange
{
	public float LowerBound;
	public float UpperBound;

	public float GetRandomValue()
	{
		return UnityEngine.Random.Range(LowerBound, UpperBound);
	}

	public float GetDegreeValue(float fDegree)
	{
		return Mathf.Lerp(LowerBound, UpperBound, fDegree);
	}

	public float GetValueDegree(float fValue)
	{
		return Mathf.InverseLerp(LowerBound, UpperBound, fValue);
	}

	public float ClampValue(float fValue)
	{
		return Mathf.Clamp(fValue, LowerBound, UpperBound);
	}
}
