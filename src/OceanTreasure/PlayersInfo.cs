/*
 * An empty Unity component whose Start and Update do nothing.
 */
using ValriZo;
using UnityEngine;
namespace OceanTreasure
{
	public class PlayersInfo : MonoBehaviour
	{
		private void Start()
		{
		}
		private void Update()
		{
		}
	}
}
