/*
 * Exposes a BulletElectric reference as a serialized field and has no behaviour of its own.
 */
using ArkCrossEngine;
using UnityEngine;
using UnitySteer2D;
using UnitySteer2D.Behaviors;
using ValriZo;

namespace OceanTreasure
{
	public class BulletElectricContainer : MonoBehaviour
	{
		public BulletElectric m_BulletElectric;
	}
}
