using System;
using System.Collections.Generic;

/// <summary>
/// 事件管理: named events without arguments. Send calls every handler added under the name.
/// </summary>
public static class EventManager
{
    static Dictionary<string, Action> eventDic = new Dictionary<string, Action>();

    public static void Add(string eventName, Action handler)
    {
        if (eventDic.ContainsKey(eventName))
        {
            eventDic[eventName] += handler;
        }
        else
        {
            eventDic.Add(eventName, handler);
        }
    }

    public static void Send(string eventName)
    {
        Action handler;
        if (eventDic.TryGetValue(eventName, out handler) && handler != null)
        {
            handler();
        }
    }
}
