using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Hands a bonus game's step result from the server (its protocol id and bonus map) to the bonus
/// game running: the component in the scene with ReceiveData(int, Dictionary&lt;int, object&gt;).
/// </summary>
public static class NetworkConntForBonus
{
    private static readonly System.Type[] st_ReceiveDataArgs = { typeof(int), typeof(Dictionary<int, object>) };

    public static void setRecevie(int iProtocolID, Dictionary<int, object> bonusMap)
    {
        foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo receive = behaviour.GetType().GetMethod("ReceiveData", BindingFlags.Public | BindingFlags.Instance, null, st_ReceiveDataArgs, null);
            if (receive != null)
            {
                receive.Invoke(behaviour, new object[] { iProtocolID, bonusMap });
                return;
            }
        }
        Debug.LogWarning("NetworkConntForBonus.setRecevie: no bonus game to receive protocol " + iProtocolID);
    }
}
