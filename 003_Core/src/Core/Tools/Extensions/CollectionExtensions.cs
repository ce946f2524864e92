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
}
