/*
 * A BulletModel subclass that adds nothing, with empty Start and Update.
 */
using UnityEngine;
using UnitySteer2D;
using UnitySteer2D.Behaviors;
using ValriZo;

namespace OceanTreasure
{
    public class BulletMachineGun : BulletModel
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }

}
