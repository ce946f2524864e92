using System.Collections.Generic;
using System.Linq;

namespace Core.Mapper;

/// <summary>
/// The stored form of one memento: its values by name, in the order added. Values are scalars,
/// nested DynamicVariantTypes, and lists and dictionaries of them.
/// </summary>
public class DynamicVariantType : IObjectStorage
{
    private readonly Dictionary<string, object> _data = new();

    public object this[string name] => _data.GetValueOrDefault(name);

    public int Count => _data.Count;

    public IEnumerable<KeyValuePair<string, object>> Data => _data;

    /// <summary>
    /// A second value under the same name replaces the first.
    /// </summary>
    public void Add(string name, object value)
    {
        _data[name] = value;
    }

    public override string ToString()
    {
        return "{ " + string.Join(", ", _data.Select(pair => $"{pair.Key}: {pair.Value}")) + " }";
    }
}
