/*
 * Serializable control-node record of position, length, rotation and isLRInvert; GetPosition and
 * SetPosition read and write Position only.
 */
using System;
using UnityEngine;

[Serializable]
public class UISpriteLineConfig : IControlNode
{
    public Vector3      Position;
    public float        Length;
    public Quaternion   Rotation;

    public bool isLRInvert;

    public Vector3 GetPosition()
    {
        return Position;
    }

    public void SetPosition(Vector3 position)
    {
        this.Position = position;
    }
}
