using System;
using System.Collections.Generic;

/// <summary>What a triggered event carries: its first two values.</summary>
public class EventParam
{
    public object data;
    public object data2;
}

/// <summary>
/// Named events: listeners register under a name and TriggerEvent calls each of them with the
/// values given.
/// </summary>
public static class EventManager
{
    static readonly Dictionary<string, Action<EventParam>> listeners = new Dictionary<string, Action<EventParam>>();

    public static void RegisterListener(string eventName, Action<EventParam> listener)
    {
        Action<EventParam> current;
        listeners.TryGetValue(eventName, out current);
        listeners[eventName] = current + listener;
    }

    public static void RemoveListener(string eventName, Action<EventParam> listener)
    {
        Action<EventParam> current;
        if (listeners.TryGetValue(eventName, out current))
        {
            current -= listener;
            if (current == null) listeners.Remove(eventName);
            else listeners[eventName] = current;
        }
    }

    public static void TriggerEvent(string eventName, params object[] data)
    {
        Action<EventParam> current;
        if (!listeners.TryGetValue(eventName, out current)) return;
        EventParam param = new EventParam();
        if (data != null && data.Length > 0) param.data = data[0];
        if (data != null && data.Length > 1) param.data2 = data[1];
        current(param);
    }
}
