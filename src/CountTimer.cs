using System.Collections.Generic;
using UnityEngine;

public class TimerEvent
{
    public string name;
    public float curTime;
    public float originTime;
    public System.Action callBack;
    public bool isRepeat;

    public TimerEvent(string name,float time,System.Action callBack,bool isRepeat)
    {
        this.name = name;
        this.originTime = time;
        this.curTime = time;
        this.callBack = callBack;
        this.isRepeat = isRepeat;
    }

}


public class CountTimer : Singleton<CountTimer>
{
    List<TimerEvent> listTimers = new List<TimerEvent>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A callback may add or remove timers, so the loop runs over a copy and skips a timer
        // removed earlier this frame.
        foreach (var timer in listTimers.ToArray())
        {
            if (!listTimers.Contains(timer))
                continue;
            timer.curTime -= Time.deltaTime;
            if (timer.curTime <= 0)
            {
                timer.callBack();
                if (timer.isRepeat)
                {
                    // A repeating timer resets to its full time, dropping any overshoot of this
                    // frame.
                    timer.curTime = timer.originTime;

                }
                else
                {
                    RemoveTimer(timer);
                }
            }
        }
    }

    public TimerEvent AddTimer(string name, float time, System.Action callBack,bool isRepeat = false)
    {
        TimerEvent timerEvent = new TimerEvent(name, time, callBack, isRepeat);
        listTimers.Add(timerEvent);
        return timerEvent;
    }

    public void RemoveTimer(TimerEvent timerEvent)
    {
        listTimers.Remove(timerEvent);
    }

    public void RemoveTimer(string name)
    {
        // Only the first timer with the name is removed, so duplicate names need repeated calls.
        foreach(var timer in listTimers)
        {
            if (timer.name == name)
            {
                RemoveTimer(timer);
                break;
            }
        }
    }
}
