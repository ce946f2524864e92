using System;

namespace Core.Tools.Extensions;

public static class EventExtensions
{
    /// <summary>
    /// Calls the handlers of an event; an event with no handlers is null and does nothing.
    /// </summary>
    public static void Raise(this Action handler)
    {
        handler?.Invoke();
    }

    public static void Raise<T>(this Action<T> handler, T argument)
    {
        handler?.Invoke(argument);
    }
}
