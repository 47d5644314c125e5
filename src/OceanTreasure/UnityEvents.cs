/*
 * Concrete UnityEvent classes for GameObject, double, string and animator-state arguments, so that
 * listeners taking those values can be assigned in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace OceanTreasure
{
    /// <summary>Inspector events with an argument (Unity serializes only non-generic event classes).</summary>
    [Serializable]
    public class GameObejectUnityEvent : UnityEvent<GameObject> { }

    [Serializable]
    public class DoubleUnityEvent : UnityEvent<double> { }

    [Serializable]
    public class StringUnityEvent : UnityEvent<string> { }

    [Serializable]
    public class StateMachineUnityEvent : UnityEvent<Animator, AnimatorStateInfo> { public void Invoke(Animator a, AnimatorStateInfo s, int l) { } }
}
