using UnityEngine;

public class SevenWheelModel : MonoBehaviour
{
}
