/*
 * Repeating timer read by the timer lists, which fire Event and call time.Reset() each time time.x
 * reaches zero.
 */
using System;
using Game;
using UnityEngine.Events;

/// <summary>
/// 循环类型的计时器，用于驱动 UI，技能，计时器等等
/// </summary>
[Serializable]
public class Timer_Loop
{
    public UnityEvent Event;

    public FloatRange time = new FloatRange(0, 1);


    public Timer_Loop(FloatRange time, UnityEvent Event)
    {
        this.time = time;
        this.Event = Event;
    }
}
