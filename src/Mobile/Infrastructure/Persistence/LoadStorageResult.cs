/*
 * Immutable outcome of loading storage. The constructor is private, so instances come only from
 * Success or Failure.
 */
using System.Collections.Generic;
using Core.Mapper;

namespace Mobile.Infrastructure.Persistence
{
    internal class LoadStorageResult : ILoadStorageResult
    {
        private LoadStorageResult(Dictionary<string, DynamicVariantType> storage, bool isStorageDecryptable)
        {
            Storage = storage;
            IsStorageDecryptable = isStorageDecryptable;
        }

        public Dictionary<string, DynamicVariantType> Storage { get; }
        public bool IsStorageDecryptable { get; }

        public static ILoadStorageResult Success(Dictionary<string, DynamicVariantType> storage)
        {
            return new LoadStorageResult(storage, true);
        }

        public static ILoadStorageResult Failure()
        {
            // Failure still carries an empty dictionary, so Storage is never null.
            // IsStorageDecryptable false is the only marker of failure.
            return new LoadStorageResult(new Dictionary<string, DynamicVariantType>(), false);
        }
    }
}
