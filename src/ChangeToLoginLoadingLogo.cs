using UnityEngine;

/// <summary>The switch to the login loading logo (NetworkConnt holds one; nothing is set on it).</summary>
public class ChangeToLoginLoadingLogo : MonoBehaviour
{
}
