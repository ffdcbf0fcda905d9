using System;
using System.Collections.Generic;

public enum ListenerType
{
    USE_SKIN,
    REWARD_AD_COMPLETE,
    GOLD_CHANGE,
    INIT_DATA,
}

/// <summary>
/// Static message hub: On adds a handler for a type, Off removes exactly that handler, Send calls
/// every handler of the type.
/// </summary>
public class EventManager
{
    private static Dictionary<ListenerType, List<Action>> listeners = new Dictionary<ListenerType, List<Action>>();

    public static void On(ListenerType type, Action listener)
    {
        if (!listeners.ContainsKey(type))
        {
            listeners[type] = new List<Action>();
        }
        listeners[type].Add(listener);
    }

    public static void Off(ListenerType type, Action listener)
    {
        if (listeners.ContainsKey(type))
        {
            listeners[type].Remove(listener);
        }
    }

    public static void Send(ListenerType type)
    {
        if (!listeners.ContainsKey(type))
            return;

        // A copy, because a handler may add or remove handlers while it runs.
        foreach (var listener in listeners[type].ToArray())
        {
            listener();
        }
    }
}
