using UnityEngine;

/// <summary>
/// A reel of the "Default" framework (WheelController). It turns, swaps symbols at the wrap and
/// brakes on the result exactly as the Ver2 reel does, so it is that reel under its own name.
/// </summary>
public class Wheel : WheelNew
{
}
