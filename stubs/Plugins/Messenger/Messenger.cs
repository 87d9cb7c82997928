// Stand-in for the community "Advanced C# Messenger" script: named events with parameterless listeners.
using System;
using System.Collections.Generic;

public static class Messenger
{
    static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    public static void AddListener(string eventType, Action handler)
    {
        Action current;
        listeners.TryGetValue(eventType, out current);
        listeners[eventType] = current + handler;
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        Action current;
        // Removing from an event type with no entry does nothing here, while the real Messenger
        // throws a ListenerException.
        if (listeners.TryGetValue(eventType, out current)) listeners[eventType] = current - handler;
    }

    public static void Broadcast(string eventType)
    {
        Action handler;
        if (listeners.TryGetValue(eventType, out handler) && handler != null) handler();
    }

    public static void Cleanup() { listeners.Clear(); }
}
