using System;

namespace Core.Mapper;

/// <summary>
/// Stores objects into and restores them from IObjectStorages through their registered class maps.
/// </summary>
public interface IClassMapper
{
    bool CanMap(Type type);
    IObjectStorage Store(object value);
    object Restore(Type type, IObjectStorage storage);
}
