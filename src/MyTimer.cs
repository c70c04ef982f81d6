/*
 * A serializable timer that an owner drives by passing frame deltas to UpdateTimer. It counts up
 * to secsToWait, then ends a cycle, raises a clamped data value and fires the matching
 * UnityEvents, restarting itself when looping. MyEvents and MyData group the hooks and the stored
 * value so they show in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class MyEvents
{
    public UnityEvent onStartTimer;
    public UnityEvent duringTimer;
    public UnityEvent onEndTimer;
    public UnityEvent onMaxData;
    public UnityEvent duringMaxData;
    public UnityEvent onMinData;
    public UnityEvent duringMinData;
}

[System.Serializable]
public class MyData
{
    [Tooltip("Amount of data to store every cycle")]
    public float dataAmountEveryCycle;
    [Tooltip("Data stored on this timer")]
    public float data;
    [Tooltip("Maximum Data stored on this timer")]
    public float dataMax;
    [Tooltip("Minimun Data stored on this timer")]
    public float dataMin;
}

[System.Serializable]
public class MyTimer {

    [Tooltip("Do you want this timer to Start automatically")]
    public bool autoStart;

    [Tooltip("Do you want this timer to loop itself?")]

    public bool loopThisTimer;

    [Tooltip("Seconds to wait")]
    public float secsToWait;

    internal float timerCurrentTime;
    internal bool timerIsOn;
    internal float timeSinceStart;
    internal int timerCycles;
    /// <summary>
    /// Set by EndTimer and cleared only by StopTimer, so it stays true across later cycles until a
    /// caller clears it.
    /// </summary>
    internal bool timerHasEnded;
    
    //  Adding Classes

    public MyData myData;
    public MyEvents myEvents;

    //  Methods To use from Script or UnityEvents

    public void StartTimer()
    {
        timerIsOn = true;

        if (myEvents.onStartTimer != null)
        {
            myEvents.onStartTimer.Invoke();
        }
    }

    public void UpdateTimer(float deltaTime) {
        // The first update starts the timer and clears the flag, so this happens only once.
        if (autoStart)
        {
            StartTimer();
            autoStart = false;
        }

        if (timerIsOn)
        {
            if (myEvents.duringTimer != null)
            {
                myEvents.duringTimer.Invoke();
            }
            // Time is added only while below secsToWait; the update that finds it reached ends the
            // cycle without adding its delta. With secsToWait 1 and deltas of 0.6, the time reads
            // 0.6, then 1.2, and the third update ends the cycle.
            if (timerCurrentTime < secsToWait)
            {
                timeSinceStart += deltaTime;
                timerCurrentTime += deltaTime;
            }
            else
            {
                timerCycles += 1;
                // Data grows only while it is inside its range. With data 9, step 2 and max 10,
                // the clamp stores 10 and onMaxData fires.
                if (myData.data <= myData.dataMax && myData.data >= myData.dataMin)
                {
                    SetTimerData(myData.data + myData.dataAmountEveryCycle);
                }
                EndTimer();
            }
        }

        // The during events fire on every update while data sits exactly on a bound, even when the
        // timer is off.
        if (myData.data == myData.dataMax && myEvents.duringMaxData != null)
        {
            myEvents.duringMaxData.Invoke();
        }
        if (myData.data == myData.dataMin && myEvents.duringMinData != null)
        {
            myEvents.duringMinData.Invoke();
        }
    }

    public void EndTimer()
    {
        timerIsOn = false;
        // Clears the cycle time only. timeSinceStart keeps adding up across cycles until
        // ResetTimeSinceStart.
        timerCurrentTime = 0;
        timerHasEnded = true;

        if (myEvents.onEndTimer != null)
        {
            myEvents.onEndTimer.Invoke();
        }

        // Looping restarts inside the same call, so onStartTimer fires right after onEndTimer.
        if (loopThisTimer)
        {
            StartTimer();
        }
    }

    public void StopTimer()
    {
        // Clears only the ended flag and leaves the timer running.
        timerHasEnded = false;
    }

    public void PauseTimer()
    {
        timerIsOn = false;
    }

    public void ResumeTimer()
    {
        timerIsOn = true;
    }

    public void SwitchTimer()
    {
        timerIsOn = !timerIsOn;
    }

    public void ResetTimeSinceStart()
    {
        timeSinceStart = 0;
    }

    public void SetTimerData( float value )
    {
        // The value is clamped first, so the bound events compare against the stored value.
        myData.data = Mathf.Clamp(value, myData.dataMin, myData.dataMax);

        if (myData.data == myData.dataMax && myEvents.onMaxData != null)
        {
            myEvents.onMaxData.Invoke();
        }
        if (myData.data == myData.dataMin && myEvents.onMinData != null)
        {
            myEvents.onMinData.Invoke();
        }
    }
}
