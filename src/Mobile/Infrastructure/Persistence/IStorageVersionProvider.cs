/*
 * Returns the ScriptVersion for a given storage collection.
 */
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence
{
    public interface IStorageVersionProvider
    {
        ScriptVersion GetStorageScriptVersion(IStorageCollection storageCollection);
    }
}
