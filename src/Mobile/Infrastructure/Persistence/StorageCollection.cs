/*
 * Wraps a storage dictionary without copying it, so writes made through the indexer, for example
 * by migration scripts, change the caller's dictionary. Reading an identity that is not present
 * returns default instead of throwing.
 */
using System.Collections.Generic;
using Core.Mapper;
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence
{
    public sealed class StorageCollection : IStorageCollection
    {
        private readonly Dictionary<string, DynamicVariantType> _storage;

        public StorageCollection(Dictionary<string, DynamicVariantType> storage)
        {
            _storage = storage;
        }

        public bool Contains(string identity)
        {
            return _storage.ContainsKey(identity);
        }

        public DynamicVariantType this[string identity]
        {
            get => _storage.GetValueOrDefault(identity);
            set => _storage[identity] = value;
        }
    }
}
