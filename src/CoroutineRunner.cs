using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Host object for coroutines started by plain classes, with the common action coroutines.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    public static IEnumerator ActionAfterDelay(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// Runs one action a frame in list order; the first runs at once.
    /// </summary>
    public static IEnumerator ActionOneByOne(List<Action> actions)
    {
        for (int i = 0; i < actions.Count; i++)
        {
            actions[i]();
            yield return null;
        }
    }

    /// <summary>
    /// Checks waitWhile once a frame and runs action on the first frame it is false.
    /// </summary>
    public static IEnumerator WaitBeforeAction(Func<bool> waitWhile, Action action)
    {
        while (waitWhile())
        {
            yield return null;
        }
        action();
    }
}
