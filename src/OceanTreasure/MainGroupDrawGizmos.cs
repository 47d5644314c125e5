/*
 * On Awake, gathers this transform's MainGroupData, serializes it to JSON with JsonUtility and
 * writes it to a text file named after the group in the working directory.
 */
using System.IO;
using UnityEngine;
using static OceanTreasure.PathScript;

namespace OceanTreasure
{
	public class MainGroupDrawGizmos : MonoBehaviour
	{
		private void Awake()  
    	{  
    		MainGroupData main_group_data = MainGroupFactor.GetMainGroupData(transform);

    		string fileName = main_group_data.Name + ".txt";
			string json = JsonUtility.ToJson(main_group_data);
			StreamWriter sw = new StreamWriter(fileName);

			sw.WriteLine(json);
			sw.Close();
    	}
	}
}
