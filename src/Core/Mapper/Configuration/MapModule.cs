using System;
using System.Collections.Generic;

namespace Core.Mapper.Configuration;

/// <summary>
/// One part's class maps: each mapped type with a factory for its map.
/// </summary>
public abstract class MapModule
{
    private readonly Dictionary<Type, Func<IClassMap>> _maps = new();

    public IReadOnlyDictionary<Type, Func<IClassMap>> Maps => _maps;

    protected void Register<T>(Func<ClassMap<T>> mapFactory) where T : new()
    {
        _maps.Add(typeof(T), mapFactory);
    }
}
