using System;
using System.Collections.Generic;

namespace Core.Tools.Extensions;

public static class DictionaryExtensions
{
    public static TValue GetItemOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key,
        TValue defaultValue = default)
    {
        return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
    }

    /// <summary>
    /// The value under the key, created by the factory and added when there is none.
    /// </summary>
    public static TValue GetOrCreateItem<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key,
        Func<TValue> factory)
    {
        if (!dictionary.TryGetValue(key, out var value))
        {
            value = factory();
            dictionary.Add(key, value);
        }

        return value;
    }
}
