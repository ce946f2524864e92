/*
 * Converts objects to IObjectStorage and back, using class maps collected from every map module
 * and keyed by exact type. Store creates an empty storage and lets the value's map fill it.
 * Restore builds a new instance through the map and then fills it from storage. Each map receives
 * this mapper, so nested objects, dictionaries and lists recurse through the same lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Container;
using Core.Mapper.Configuration;

namespace Core.Mapper;

[Export(InstanceKind.Single, typeof(IClassMapper))]
public sealed class ClassMapper : IClassMapper
{
    private readonly Dictionary<Type, Func<IClassMap>> _maps;
    private readonly IObjectStorageFactory _objectStorageFactory;

    public ClassMapper(MapModule[] mapModules, IObjectStorageFactory objectStorageFactory)
    {
        // ToDictionary throws if two modules register the same type, so each type may be mapped in
        // only one module.
        _maps = mapModules.SelectMany(module => module.Maps).ToDictionary(pair => pair.Key, pair => pair.Value);
        _objectStorageFactory = objectStorageFactory;
    }

    public bool CanMap(Type type)
    {
        return _maps.ContainsKey(type);
    }

    public IObjectStorage Store(object value)
    {
        var storage = _objectStorageFactory.Create();
        // The lookup uses the runtime type, so a subclass needs its own map. A null value throws
        // at GetType.
        GetMap(value.GetType()).Store(value, storage, this);
        return storage;
    }

    public object Restore(Type type, IObjectStorage storage)
    {
        var map = GetMap(type);
        var value = map.CreateInstance();
        map.Restore(storage, value, this);
        return value;
    }

    private IClassMap GetMap(Type type)
    {
        // Each lookup calls the factory again, which gives a fresh map. An unregistered type
        // throws InvalidOperationException.
        return _maps.TryGetValue(type, out var mapFactory)
            ? mapFactory()
            : throw new InvalidOperationException($"No class map is registered for {type.FullName}");
    }
}
