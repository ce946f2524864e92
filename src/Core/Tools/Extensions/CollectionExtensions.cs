using System;
using System.Collections.Generic;

namespace Core.Tools.Extensions;

public static class CollectionExtensions
{
    public static T[] AsArray<T>(this T item)
    {
        return new[] { item };
    }

    public static bool IsEmpty<T>(this ICollection<T> collection)
    {
        return collection.Count == 0;
    }

    /// <summary>
    /// Runs the action on each item of a copy, so the action may change the collection.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (var item in new List<T>(items))
        {
            action(item);
        }
    }
}
