/*
 * One-shot timer read by the timer lists. They subtract frame time from time.x, fire unityEvent
 * once at zero and set isUsed to block repeats.
 */
using System;
using Game;
using UnityEngine.Events;

/// <summary>
/// 用于存储计时器事件的类，Base 的话，在触发后，会销毁
/// </summary>
[Serializable]
public class Timer_Base
{
    public string name;
    public bool isUsed;

    public UnityEvent unityEvent;

    public FloatRange time = new FloatRange(0, 1);

    public Timer_Base(FloatRange time, UnityEvent unityEvent)
    {
        this.time = time;
        this.unityEvent = unityEvent;
    }
}
