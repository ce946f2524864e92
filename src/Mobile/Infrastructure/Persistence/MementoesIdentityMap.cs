/*
 * Maps root memento types to string identities and back. GetMementoIdentity accepts any type. The
 * reverse lookup is built once, at construction, from the concrete, non-generic classes in the
 * IRootMemento assembly that implement IRootMemento. An identity that names an abstract type, or a
 * type from another assembly, is therefore not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Container;
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence
{
    /// <summary>
    /// A root memento is stored under its type's full name.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IMementoesIdentityMap))]
    public class MementoesIdentityMap : IMementoesIdentityMap
    {
        private readonly Dictionary<string, Type> _rootMementoTypes = typeof(IRootMemento).Assembly.GetTypes()
            .Where(type => typeof(IRootMemento).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition)
            .ToDictionary(type => type.FullName);

        public string GetMementoIdentity(Type mementoType)
        {
            return mementoType.FullName;
        }

        public bool TryGetMementoType(string identity, out Type mementoType)
        {
            return _rootMementoTypes.TryGetValue(identity, out mementoType);
        }
    }
}
