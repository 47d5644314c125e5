/// <summary>
/// The game's log under its short name: the scripts call Debug.Log(..., Debug.PrintLevel.all)
/// with only "using UnityEngine;", and a global type is found before an imported one.
/// </summary>
public class Debug : com.dalverex.logutil.Debug
{
}
