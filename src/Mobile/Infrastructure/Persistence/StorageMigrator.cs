/*
 * Brings a storage collection up to the newest migration script version. It reads the current
 * version through the version provider, then runs every newer script in ascending order against
 * the collection. The version entry is rewritten after each script and again at the end. A storage
 * with no usable version entry is treated as new: it is stamped with the maximum version and no
 * scripts run. A storage newer than the known scripts is reported as a failure and left untouched.
 */
using System;
using System.Linq;
using Core.Container;
using Core.Mapper;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Domain.Persistence;
using Mobile.Infrastructure.Persistence.Mementoes;

namespace Mobile.Infrastructure.Persistence
{
    [Export(InstanceKind.Single, typeof(IStorageMigrator))]
    public class StorageMigrator : IStorageMigrator
    {
        public StorageMigrator(
            IMigrationScriptsProvider scriptsProvider,
            IStorageVersionProvider storageVersionProvider,
            IMementoesIdentityMap mementoesIdentityMap)
        {
            // Cached key, used to check whether the collection already has a version entry.
            _versionIdentity = mementoesIdentityMap.GetMementoIdentity(typeof(VersionMemento));
            _scriptsProvider = scriptsProvider;
            _storageVersionProvider = storageVersionProvider;
            _mementoesIdentityMap = mementoesIdentityMap;
        }

        public ScriptVersion MaxScriptVersion
        {
            get
            {
                // Recomputed on every access from the provider's scripts. With no scripts, it
                // defaults to (0, 0, 1).
                var scripts = _scriptsProvider.GetScripts();
                return scripts.Count > 0
                    ? scripts.Keys.Max()
                    : ScriptVersion.BuildFrom(0, 0, 1);
            }
        }

        /// <param name="storageCollection">Проверяемое хранилище, будет модифицировано</param>
        public MigrationResult MigrateStorage(IStorageCollection storageCollection)
        {
            // A missing, null or empty version entry counts as a fresh storage. It is stamped with
            // the max version and reported as Actual without running any script.
            if (!storageCollection.Contains(_versionIdentity) || storageCollection[_versionIdentity] == null
                                                              || storageCollection[_versionIdentity].Count == 0)
            {
                FillScriptVersion(storageCollection, MaxScriptVersion);
                return MigrationResult.Actual;
            }

            // Can throw InvalidOperationException when the entry has neither full parts nor a
            // nonzero Number.
            var currentVersion = _storageVersionProvider.GetStorageScriptVersion(storageCollection);
            _logger.Info("Current script version = " + currentVersion.FormatForLog() + ", Max script version = " + MaxScriptVersion.FormatForLog());
            if (currentVersion == MaxScriptVersion)
            {
                return MigrationResult.Actual;
            }

            // Storage written by a newer script set is not touched and is reported as
            // FailedFromNewerVersion.
            if (currentVersion > MaxScriptVersion)
            {
                return MigrationResult.FailedFromNewerVersion;
            }

            // Sorting by ScriptVersion fixes the run order regardless of how the provider
            // enumerates its scripts. For example, from (1, 2, 3), scripts (1, 3, 0) and (1, 2, 4)
            // run as (1, 2, 4) then (1, 3, 0).
            var sortedNewScriptsContainerMap = GetNewScripts(currentVersion)
                .OrderBy(pair => pair.Key)
                .ToList();
            _logger.Info($"Starting migration. Scripts to apply: {sortedNewScriptsContainerMap.Count}");

            var startTime = DateTime.Now;
            // Each script stamps its own version right after it runs. If a later script fails, the
            // entry therefore names the last script that completed.
            foreach (var scriptContainer in sortedNewScriptsContainerMap)
            {
                try
                {
                    _logger.Info("Applying migration script version " + scriptContainer.Key.FormatForLog());
                    Upgrade(scriptContainer, storageCollection);
                }
                catch (Exception)
                {
                    _logger.Error("Failed to apply migration script version " + scriptContainer.Key.FormatForLog(), false);
                    // The failure is logged and rethrown with its stack trace intact. Changes
                    // already made to the collection stay in place.
                    throw;
                }
            }

            _logger.Info($"Migration is finished in {(DateTime.Now - startTime).TotalMilliseconds:0} ms");
            // Final stamp with the max version, written in the same form FillScriptVersion always
            // uses.
            FillScriptVersion(storageCollection);

            return MigrationResult.ActualFromOlderVersion;
        }

        /// <summary>
        /// Public overload that stamps the collection with the current max script version.
        /// </summary>
        public void FillScriptVersion(IStorageCollection storageCollection)
        {
            FillScriptVersion(storageCollection, MaxScriptVersion);
        }

        private System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<ScriptVersion, Action<IStorageCollection>>> GetNewScripts(ScriptVersion versionToUpgradeFrom)
        {
            // Strictly greater, so the script matching the current version is not run again.
            return _scriptsProvider
                .GetScripts()
                .Where(pair => pair.Key > versionToUpgradeFrom);
        }

        private void Upgrade(System.Collections.Generic.KeyValuePair<ScriptVersion, Action<IStorageCollection>> script, IStorageCollection storageCollection)
        {
            // The script mutates the collection in place, before its version is recorded.
            script.Value(storageCollection);
            FillScriptVersion(storageCollection, script.Key);
        }

        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(StorageMigrator));
        private readonly IMementoesIdentityMap _mementoesIdentityMap;
        private readonly IMigrationScriptsProvider _scriptsProvider;
        private readonly IStorageVersionProvider _storageVersionProvider;
        private readonly string _versionIdentity;

        private void FillScriptVersion(IStorageCollection collectionToFillVersion, ScriptVersion scriptVersion)
        {
            var identity = _mementoesIdentityMap.GetMementoIdentity(typeof(VersionMemento));
            // Replaces the whole version entry with the legacy Number plus Major, Minor and
            // ScriptNumber.
            collectionToFillVersion[identity] = scriptVersion.ToDynamicVariantType();
        }
    }
}
