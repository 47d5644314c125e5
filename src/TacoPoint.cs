/*
 * Finds the child transform named after a fish type minus its enumType_ prefix, so enumType_Nemo
 * looks up Nemo.
 */
using UnityEngine;
using UnitySteer2D.Behaviors;

public class TacoPoint : MonoBehaviour 
{
    public Transform GetPoint(Fish2D.enumFishType Type)
    {
        string Name = Type.ToString().Replace("enumType_", string.Empty);
        return transform.FindChild(Name);
    }
}
