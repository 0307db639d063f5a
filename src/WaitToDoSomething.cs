using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after some game time.
/// </summary>
public class WaitToDoSomething : Singleton<WaitToDoSomething>
{
    /// <summary>
    /// 等待一段时间后执行
    /// </summary>
    public void DoThis(float seconds, Action action)
    {
        StartCoroutine(WaitToDo(seconds, action));
    }

    IEnumerator WaitToDo(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
