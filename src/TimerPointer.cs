/*
 * Countdown dial that turns from countdownTime down to zero and then enters timeOut; Pause stops
 * it.
 */
using UnityEngine;

public class TimerPointer : Singleton<TimerPointer>
{
    public float countdownTime = 60;

    private float curTime;
    private TimerPointerState timerPointerState;
    private enum TimerPointerState
    {
        wait,
        run,   
        pause,
        timeOut,
    }

    // Start is called before the first frame update
    void Start()
    {
        curTime = countdownTime;
        timerPointerState = TimerPointerState.run;
    }

    // Update is called once per frame
    void Update()
    {
        switch (timerPointerState)
        {
            case TimerPointerState.run:
                UpdateRun();
                break;
        }
    }

    void UpdateRun()
    {
        curTime -= Time.deltaTime;
        curTime = curTime <= 0 ? 0 : curTime;

        // The angle runs from 450 degrees at full time down to 90 at zero; for example 30 of 60
        // seconds left gives 270.
        float angle = curTime / countdownTime * 360 + 90;
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        if (curTime <= 0)
        {
            Debug.Log("时间结束");
            timerPointerState = TimerPointerState.timeOut;
        }
    }

    public void Pause()
    {
        // Only Start sets the run state, so a pause lasts for the rest of the scene.
        timerPointerState = TimerPointerState.pause;
    }
}
