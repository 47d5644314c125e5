/*
 * Relays animation callbacks to UnityEvents chosen in the inspector: OnStart and OnEnd fire the
 * start and end events, and OnKeyEvent fires one entry of an indexed list that AddKeyEvent can
 * extend at runtime.
 */
using UnityEngine;

using System;
using UnityEngine.Events;
using System.Collections.Generic;

public class AnimationEvents : MonoBehaviour
{

    //*************================************
    // インスペクターで、コールシーケンスを決める。
    public UnityEvent AnimationStart;
    public UnityEvent AnimationEnd;
    public List<UnityEvent> AnimationCenter;
    //*************************************

    public AnimationEvents()
    {

    }

    // アニメーション開始時に呼ばれる
    public void OnStart()
    {

        if (AnimationStart != null)
        {
            AnimationStart.Invoke();
        }
    }


    // アニメーション終了時に呼ばれる
    public void OnEnd()
    {

        if (AnimationEnd != null)
        {
            AnimationEnd.Invoke();
        }

    }

    // キーイベントの実行
    public void OnKeyEvent(int Index)
    {
        if (AnimationCenter == null)
        {
            return;
        }

        // With three events, indices 0 to 2 invoke one; 3 or more logs a warning and returns.
        if (Index >= AnimationCenter.Count)
        {
            Debug.LogWarning("Error! " + this.gameObject.name + " Animator Index is Larger!");
            return;
        }
        AnimationCenter[Index].Invoke();


    }

    // 外部から呼ぶ
    public void AddKeyEvent(UnityAction Call)
    {

        if (AnimationCenter == null)
        {
            AnimationCenter = new List<UnityEvent>();
        }

        UnityEvent CallEvent = new UnityEvent();
        CallEvent.AddListener(Call);
        // The wrapper lands at the end, so its index is the list's former Count.
        AnimationCenter.Add(CallEvent);

    }

}
