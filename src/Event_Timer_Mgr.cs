/*
 * Scene singleton that ticks the same two timer lists as Event_Timer: loop timers fire and restart
 * at zero, and one-shot timers fire once under the isUsed flag. Its On_Awake is empty, so unlike
 * Event_Timer it never resets the one-shot list by itself. Reset_TimeEvent_List must be called to
 * clear isUsed and rewind the timers.
 */
using UnityEngine;

public class Event_Timer_Mgr : Singleton_Mono<Event_Timer_Mgr>
{
    /// <summary>
    /// 统一刷新和计时的事件列表
    /// </summary>
    [SerializeField] private System.Collections.Generic.List<Timer_Base> time_Event_List;
    [SerializeField] private System.Collections.Generic.List<Timer_Loop> timeLoop_Event_List;

    protected override void On_Awake()
    {
    }

    private void Update()
    {
        if (timeLoop_Event_List.Count > 0)
            for (int i = 0; i < timeLoop_Event_List.Count; i++)
            {
                timeLoop_Event_List[i].time.x -= Time.deltaTime;
                if (timeLoop_Event_List[i].time.x <= 0)
                {
                    timeLoop_Event_List[i].time.Reset();
                    timeLoop_Event_List[i].Event?.Invoke();
                }
            }


        if (time_Event_List.Count > 0)
            for (int i = 0; i < time_Event_List.Count; i++)
            {
                time_Event_List[i].time.x -= Time.deltaTime;
                if (time_Event_List[i].time.x <= 0 && !time_Event_List[i].isUsed)
                {
                    time_Event_List[i].isUsed = true;
                    time_Event_List[i].unityEvent?.Invoke();
                }
            }
    }


    public void AddTimeEvents(Timer_Base time_Event)
    {
        // A Timer_Base added after its x has run out fires on the next Update unless its isUsed is
        // already set.
        time_Event_List.Add(time_Event);
    }

    public void Reset_TimeEvent_List()
    {
        foreach (var n in time_Event_List)
        {
            n.isUsed = false;
            n.time.Reset();
        }
    }
}
