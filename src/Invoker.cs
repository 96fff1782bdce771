/*
 * Runs actions after a delay in scaled or unscaled game time, and lets static code start
 * coroutines through one scene instance. Invoke and InvokeUnscaled store a due time for each
 * action in static dictionaries, and an active Invoker's Update fires the due ones and removes
 * them. Init must be called on an instance before StartCoroutineStatic is used.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using Common.Util;


public class Invoker : MonoBehaviour
{
    private static Invoker invokerInstance;

    public void Init()
    {
        invokerInstance = this;
    }

    /// <summary>
    /// Keyed by the action, so scheduling the same delegate again replaces its due time instead of
    /// adding a second call.
    /// </summary>
    private static Dictionary<Action, float> toInvoke = new Dictionary<Action, float>();
    private static Dictionary<Action, float> toInvokeUnscaled = new Dictionary<Action, float>();
    /// <summary>
    /// Shared scratch list of due actions, emptied after each pass.
    /// </summary>
    private static List<Action> triggered = new List<Action>();
    private void Update()
    {
        ProcessDelegates(ref toInvoke, Time.time);
        ProcessDelegates(ref toInvokeUnscaled, Time.unscaledTime);
    }
    private static void ProcessDelegates(ref Dictionary<Action, float> toInvokeRef, float time)
    {
        var keys = toInvokeRef.Keys;
        // Due actions are collected first and removed afterwards, because removing from a
        // dictionary while enumerating its keys throws.
        foreach (var del in keys)
        {
            if (toInvokeRef[del] <= time)
            {
                triggered.Add(del);
            }
        }
        for (int i = 0; i < triggered.Count; ++i)
        {
            var del = triggered[i];
            // Removed before running, so the action can schedule itself again. Example: Invoke(a,
            // 2) at Time.time 10 fires at the first Update with Time.time of 12 or more.
            toInvokeRef.Remove(del);
            ObjectUtil.ExecuteIfNotNull(del);
        }
        triggered.Clear();
    }

    public static Coroutine StartCoroutineStatic(IEnumerator coroutine)
    {
        return invokerInstance.StartCoroutine(coroutine);
    }

    public static void Invoke(Action del, float delay)
    {
        toInvoke[del] = Time.time + delay;
    }
    public static void CancelInvoke(Action del)
    {
        // Cancelling an action that is not scheduled does nothing.
        if (toInvoke.ContainsKey(del))
        {
            toInvoke.Remove(del);
        }
    }


    public static void InvokeUnscaled(Action del, float delay)
    {
        toInvokeUnscaled[del] = Time.unscaledTime + delay;
    }
    public static void CancelInvokeUnscaled(Action del)
    {
        if (toInvokeUnscaled.ContainsKey(del))
        {
            toInvokeUnscaled.Remove(del);
        }
    }

}
