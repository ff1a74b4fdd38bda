/*
 * Raises inspector-set UnityEvents on Awake, OnEnable and Start, and counts down two lists of
 * timers each frame. A loop timer fires and restarts every time its time.x falls to zero. A
 * one-shot Timer_Base entry fires once and is then held by isUsed until Reset_TimeEvent_List
 * clears it, which Awake does before the first frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Event_Timer : MonoBehaviour
{
    [SerializeField] private UnityEvent onAwake;
    [SerializeField] private UnityEvent onEnable;
    [SerializeField] private UnityEvent onStart;


    /// <summary>
    /// 统一刷新和计时的事件列表
    /// </summary>
    [SerializeField] private List<Timer_Base> time_Event_List;

    [SerializeField] private List<Timer_Loop> timeLoop_Event_List;

    private void Awake()
    {
        onAwake?.Invoke();
        Reset_TimeEvent_List();
    }

    private void Start()
    {
        onStart?.Invoke();
    }

    private void OnEnable()
    {
        onEnable?.Invoke();
    }


    private void Update()
    {
        if (timeLoop_Event_List.Count > 0)
            for (int i = 0; i < timeLoop_Event_List.Count; i++)
            {
                // Example: with time.x at 0.02 and a 0.03 s frame, x drops to -0.01, so the timer
                // is reset and its Event fires in that same frame.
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
                // x keeps falling after the one firing, so isUsed alone stops a repeat.
                if (time_Event_List[i].time.x <= 0 && !time_Event_List[i].isUsed)
                {
                    time_Event_List[i].isUsed = true;
                    time_Event_List[i].unityEvent?.Invoke();
                }
            }
    }


    public void AddTimeEvents(Timer_Base time_Event)
    {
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

    public void DestroyGameObject(GameObject obj)
    {
        Destroy(obj);
    }

    public void DestroyThisGameObject()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Sends the enum member's name through Event_Module as a parameterless event.
    /// </summary>
    public void Event_Invoke(E_Event_Name eventName)
    {
        Event_Module.Cal(eventName.ToString());
    }
}
