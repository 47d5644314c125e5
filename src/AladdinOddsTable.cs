/*
 * Empty Unity component with no behaviour of its own.
 */
using UnityEngine;


public class AladdinOddsTable : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
