/*
 * Keeps one static, name-keyed table of events, where each name maps to an I_Event_Action wrapper
 * that holds a UnityAction with zero, one or two arguments. The first Add for a name creates the
 * wrapper, and later Adds combine their handlers into it. Del removes a single handler, and Cal
 * runs every handler under a name with the given values. After each Add and Del the module raises
 * its own parameterless Event_Add or Event_Del event, so handlers registered under those names
 * hear about every change to the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Event;
using UnityEngine.Events;

/// <summary>
/// Has no members; the [Event_Enum] tag below resolves to it through the Attribute suffix rule.
/// </summary>
public class Event_EnumAttribute : Attribute
{
}


// 事件系统无序命名，无序编码
public class Event_Module : Singleton_Static<Event_Module>
{
    /// <summary>
    /// The Add and Del overloads use each member's ToString() as the table key for the event they
    /// raise after changing the table.
    /// </summary>
    [Event_Enum]
    public enum
        E_Event_Name_Event
    {
        Event_Add,
        Event_Del,
        Event_Cal,
    }


    /// <summary>
    /// Builds a new list of the registered names on every read, so changing that list does not
    /// touch the table.
    /// </summary>
    public static List<string> event_List => event_Dic.Keys.ToList();

    private static Dictionary<string, I_Event_Action> event_Dic =
        new Dictionary<string, I_Event_Action>();


    /// <summary>
    /// 向表中添加一个自定义的事件
    /// </summary>
    /// <param name="name"></param>
    /// <param name="action"></param>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public static void Add<T1, T2>(string name, UnityAction<T1, T2> action)
    {
        if (event_Dic.ContainsKey(name))
        {
            // A name must keep one signature. If it was first added with other type arguments, the
            // as-cast yields null and the next line throws.
            var n = event_Dic[name] as Event_Action<T1, T2>;
            n.action += action;
        }
        else
        {
            event_Dic[name] = new Event_Action<T1, T2>(action);
        }

        Cal(E_Event_Name_Event.Event_Add.ToString());
    }

    public static void Add<T>(string name, UnityAction<T> action)
    {
        if (event_Dic.ContainsKey(name))
        {
            var n = event_Dic[name] as Event_Action<T>;
            n.action += action;
        }
        else
        {
            event_Dic[name] = new Event_Action<T>(action);
        }

        Cal(E_Event_Name_Event.Event_Add.ToString());
    }

    public static void Add(string name, UnityAction action)
    {
        if (event_Dic.ContainsKey(name))
        {
            var n = event_Dic[name] as Event_Action;
            n.action += action;
        }
        else
        {
            event_Dic[name] = new Event_Action(action);
        }

        Cal(E_Event_Name_Event.Event_Add.ToString());
    }

    // 移除指定事件的一个响应
    public static void Del<T1, T2>(string name, UnityAction<T1, T2> action)
    {
        // Del leaves the entry in place even after its last handler is gone. Cal checks for a null
        // action, so such a name just does nothing.
        if (event_Dic.ContainsKey(name))
        {
            var n = event_Dic[name] as Event_Action<T1, T2>;
            n.action -= action;
        }

        Cal(E_Event_Name_Event.Event_Del.ToString());
    }

    public static void Del<T>(string name, UnityAction<T> action)
    {
        if (event_Dic.ContainsKey(name))
        {
            var n = event_Dic[name] as Event_Action<T>;

            n.action -= action;
        }

        Cal(E_Event_Name_Event.Event_Del.ToString());
    }

    public static void Del(string name, UnityAction action)

    {
        if (event_Dic.ContainsKey(name))
        {
            var n = event_Dic[name] as Event_Action;
            n.action -= action;
        }

        Cal(E_Event_Name_Event.Event_Del.ToString());
    }


    // 调用某个事件，所有的响应都会响应，需要指定参数
    public static void Cal<T1, T2>(string name, T1 value1, T2 value2)
    {
        // A name that was never added does nothing here. The values go to the combined handlers in
        // the order they were added.
        if (event_Dic.ContainsKey(name))
        {
            var n = event_Dic[name] as Event_Action<T1, T2>;
            if (n.action != null)
                n.action(value1, value2);
        }
    }

    public static void Cal<T>(string name, T value)
    {
        if (event_Dic.ContainsKey(name))
        {
            var n = event_Dic[name] as Event_Action<T>;
            if (n.action != null)
                n.action(value);
        }
    }

    public static void Cal(string name)
    {
        if (event_Dic.ContainsKey(name))
        {
            var n = event_Dic[name] as Event_Action;
            if (n.action != null)
                n.action();
        }
    }

    public static void Clear()
    {
        // Drops every name and handler at once, including any listeners on Event_Add and
        // Event_Del.
        event_Dic.Clear();
    }
}
