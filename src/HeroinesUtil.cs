using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// G18 helpers shared by the main-game fever and the bonus game.
/// </summary>
public static class HeroinesUtil
{
    /// <summary>A coroutine that runs action after fDelay seconds.</summary>
    public static IEnumerator DelayedLambdaArg(float fDelay, Action action)
    {
        yield return new WaitForSeconds(fDelay);
        action();
    }
}
