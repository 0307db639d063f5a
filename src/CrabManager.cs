/*
 * Counts down the crabs still to peel and ends the stage when none are left. Start starts the
 * timer, shows the scene and shows the tip finger. Each finished crab calls FinishedCrab, and the
 * last one stops the timer and reports the game as finished two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrabManager : Singleton<CrabManager>
{
    public int crabCount = 6;
    // Use this for initialization
    void Start()
    {
        Singleton<SushiMakeTimer>.Instance.StartTimer();
        Singleton<SceneLoader>.Instance.ShowScene();
        Singleton<TipsFinger>.Instance.Show(base.transform.position);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void FinishedCrab()
    {
        crabCount--;
        if (crabCount <= 0)
        {
            Singleton<SushiMakeTimer>.Instance.RecordTime();
            Singleton<SushiMakeTimer>.Instance.StopTimer();
            Singleton<TipsFinger>.Instance.Close();
            // GameFinished runs from the coroutine two seconds after the last crab.
            StartCoroutine(WaitForAnimation(2));
        }
    }

    IEnumerator WaitForAnimation(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Singleton<GameManager>.Instance.GameFinished();
    }

}
