using System;
using System.Text.Json;

namespace Core.Tools.Extensions;

public static class JsonElementExtensions
{
    /// <summary>
    /// The object's property of that name in any case; an Undefined element when it has none.
    /// </summary>
    public static JsonElement GetPropertyCaseInsensitive(this JsonElement element, string name)
    {
        foreach (var property in element.EnumerateObject())
        {
            if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return property.Value;
            }
        }

        return default;
    }
}
