using UnityEngine;

/// <summary>The switch to the loading logo (NetworkConnt holds one; nothing is set on it).</summary>
public class ChangeToLoadingLogo : MonoBehaviour
{
}
