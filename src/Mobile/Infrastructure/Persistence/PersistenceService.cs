/*
 * Loads the settings file once, migrates it, and turns each stored entry into a root memento kept
 * per type. Callers then get and change those objects in place and ask for one type to be saved. A
 * save translates that memento back, puts it into the in-memory storage under its identity, copies
 * the whole storage and writes the copy. Every public call loads first, so callers need no setup
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Core.Container;
using Core.Mapper;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.Persistence;
using Mobile.Infrastructure.Persistence.Translators;

namespace Mobile.Infrastructure.Persistence
{
    /// <summary>
    /// Keeps the storage file of the data folder and one memento per root memento type. A file a
    /// newer app wrote is neither read nor overwritten.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IPersistenceService))]
    public class PersistenceService : IPersistenceService
    {
        private const string StorageFileName = "settings";

        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(PersistenceService));

        private readonly IFileStorage _fileStorage;
        private readonly IStorageMigrator _storageMigrator;
        private readonly IStorageTranslator _storageTranslator;
        private readonly IMementoesIdentityMap _mementoesIdentityMap;
        private readonly string _storageFilePath;
        /// <summary>
        /// Guards _storage, _mementos and _isFileFromNewerVersion, and is never held across an
        /// await.
        /// </summary>
        private readonly object _lock = new();
        /// <summary>
        /// Lets one file write run at a time, because _lock cannot be held across the awaited
        /// write.
        /// </summary>
        private readonly SemaphoreSlim _fileLock = new(1, 1);
        private readonly Dictionary<Type, IRootMemento> _mementos = new();
        /// <summary>
        /// Null until Load finishes and non-null afterwards; this is what makes Load run only once.
        /// </summary>
        private Dictionary<string, DynamicVariantType> _storage;
        private bool _isFileFromNewerVersion;

        public PersistenceService(
            ApplicationSettings settings,
            IFileStorage fileStorage,
            IStorageMigrator storageMigrator,
            IStorageTranslator storageTranslator,
            IMementoesIdentityMap mementoesIdentityMap)
        {
            _storageFilePath = Path.Combine(settings.DataFolder, StorageFileName);
            _fileStorage = fileStorage;
            _storageMigrator = storageMigrator;
            _storageTranslator = storageTranslator;
            _mementoesIdentityMap = mementoesIdentityMap;
        }

        public void Load()
        {
            lock (_lock)
            {
                if (_storage != null)
                {
                    return;
                }

                var storage = _fileStorage.LoadStorageFrom(_storageFilePath).Storage;

                // StorageCollection wraps this same dictionary, so migration changes are in
                // storage before translation.
                if (_storageMigrator.MigrateStorage(new StorageCollection(storage)) == MigrationResult.FailedFromNewerVersion)
                {
                    _logger.Info("The storage was written by a newer version; it is left as it is");
                    _isFileFromNewerVersion = true;
                    // An empty storage marks Load as done without keeping the file's contents; no
                    // mementos are read, so GetMemento hands out new defaults.
                    _storage = new Dictionary<string, DynamicVariantType>();
                    return;
                }

                foreach (var pair in storage)
                {
                    // An entry that does not translate to a root memento stays only in _storage
                    // and is written back unchanged on each save; a later entry of the same
                    // memento type replaces an earlier one.
                    if (_storageTranslator.TryToTranslateToMemento(pair.Key, pair.Value) is IRootMemento memento)
                    {
                        _mementos[memento.GetType()] = memento;
                    }
                }

                _storage = storage;
            }
        }

        public T GetMemento<T>() where T : class, IRootMemento, new()
        {
            Load();

            lock (_lock)
            {
                // A missing type is created with defaults and registered, so later saves find it
                // and every caller shares this one instance.
                if (!_mementos.TryGetValue(typeof(T), out var memento))
                {
                    memento = new T();
                    _mementos.Add(typeof(T), memento);
                }

                return (T)memento;
            }
        }

        public Task SaveMementoAsync<T>() where T : class, IRootMemento, new()
        {
            return SaveMementoByTypeAsync(typeof(T));
        }

        public async Task SaveMementoByTypeAsync(Type mementoType)
        {
            Load();
            Dictionary<string, DynamicVariantType> snapshot;

            lock (_lock)
            {
                // A type is skipped unless it was loaded or handed out by GetMemento.
                if (!_mementos.TryGetValue(mementoType, out var memento) || _isFileFromNewerVersion)
                {
                    return;
                }

                // When translation yields null, the old stored entry is kept, but the file is
                // still rewritten.
                if (_storageTranslator.TryTranslateToStorage(memento) is { } stored)
                {
                    _storage[_mementoesIdentityMap.GetMementoIdentity(mementoType)] = stored;
                }

                // The copy lets the file write run outside the lock while other calls keep
                // changing _storage.
                snapshot = new Dictionary<string, DynamicVariantType>(_storage);
            }

            await _fileLock.WaitAsync();

            try
            {
                await _fileStorage.SaveStorageToFile(_storageFilePath, snapshot);
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown to the awaiting caller; the in-memory storage
                // keeps the new entry.
                _logger.Warn(ex, "Can not save " + mementoType.Name);
                throw;
            }
            finally
            {
                _fileLock.Release();
            }
        }
    }
}
