using UnityEngine;

/// <summary>
/// The main-game host that most "Default" titles place in their scene; it runs the round as
/// MainGameHost does.
/// </summary>
public class MainGameHostPlus : MainGameHost
{
}
