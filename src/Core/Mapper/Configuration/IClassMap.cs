using System;

namespace Core.Mapper.Configuration;

/// <summary>
/// How one type's members are stored and restored; built by a ClassMap.
/// </summary>
public interface IClassMap
{
    Type Type { get; }
    object CreateInstance();
    void Store(object source, IObjectStorage storage, IClassMapper mapper);
    void Restore(IObjectStorage storage, object target, IClassMapper mapper);
}
