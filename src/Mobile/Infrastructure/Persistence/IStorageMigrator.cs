/*
 * Migrates a storage collection and reports a MigrationResult, which PersistenceService checks for
 * FailedFromNewerVersion before it reads any memento.
 */
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence
{
    public interface IStorageMigrator
    {
        ScriptVersion MaxScriptVersion { get; }
        MigrationResult MigrateStorage(IStorageCollection storageCollection);
        void FillScriptVersion(IStorageCollection storageCollection);
    }
}
