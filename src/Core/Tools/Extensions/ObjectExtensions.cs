using System;

namespace Core.Tools.Extensions;

public static class ObjectExtensions
{
    /// <summary>
    /// The value itself; throws when it is null.
    /// </summary>
    public static T NotNull<T>(this T value) where T : class
    {
        return value ?? throw new InvalidOperationException(typeof(T).Name + " is not set");
    }
}
