/*
 * Accepts a level-data list in ResolveLevelData and does nothing with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GladitorResolveServerData : MonoBehaviour {

	public GladitorResolveServerData()
	{
	}

	public void ResolveLevelData( IList _lData ) {
	}

}//end class
