using System;
using UnityEngine;

[AddComponentMenu("Game/Helper/Line Dupicate")]
public class LineDataDupicate : MonoBehaviour
{
	public GameObject lineRoot;
	public GameObject cutLineRoot;

	public LinePair[]	linePairs;

	// Use this for initialization
	void Start() 
	{
		// Turns itself off at once; the component only holds line references.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update() 
	{
	}

	[Serializable]
	public class LinePair
	{
		public UISpriteLine line;
		public UISpriteLine cutLine;
	}
}
