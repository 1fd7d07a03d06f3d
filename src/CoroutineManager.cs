using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines for classes that are not behaviours, on a runner that survives scene loads.
/// </summary>
public class CoroutineManager : Singleton<CoroutineManager>
{
    private CoroutineRunner m_Runner;

    private CoroutineManager()
    {
    }

    /// <summary>
    /// Made on first use, and made again if the runner object was destroyed.
    /// </summary>
    private CoroutineRunner Runner
    {
        get
        {
            if (m_Runner == null)
            {
                GameObject go = new GameObject("CoroutineManager");
                GameObject.DontDestroyOnLoad(go);
                m_Runner = go.AddComponent<CoroutineRunner>();
            }
            return m_Runner;
        }
    }

    public void DoAction(IEnumerator routine)
    {
        Runner.StartCoroutine(routine);
    }

    public void DoAction(List<Action> actions)
    {
        DoAction(CoroutineRunner.ActionOneByOne(actions));
    }

    public void DoActionWithDelay(Action action, float delay)
    {
        DoAction(CoroutineRunner.ActionAfterDelay(action, delay));
    }
}
