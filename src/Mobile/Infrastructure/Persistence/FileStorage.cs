/*
 * Stores string-keyed settings dictionaries as UTF-8 JSON files whose names come from appending
 * .json to a base path. A file found at the bare base path is treated as an obsolete binary: it is
 * deleted and never read. Loading runs LoadStorageFrom, then
 * LoadDictionaryFromJsonOrBinaryIfExists, then LoadJson. LoadJson rethrows parse errors as
 * SerializationException, so the outer catch reports them as a Failure result. Saving serializes
 * through the injected formatter and writes through the file service, which handles every file
 * access here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Core.Container;
using Core.Mapper;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Application.Instrumentation.Performance;
using Core.Tools.Exceptions;
using Core.Tools.FileManagement;

namespace Mobile.Infrastructure.Persistence
{
    [Export(InstanceKind.Single, typeof(IFileStorage))]
    public class FileStorage : IFileStorage
    {
        /// <summary>
        /// Appended to every base path callers pass in, so callers give the path without an
        /// extension; for example "cfg/app" is stored as "cfg/app.json".
        /// </summary>
        private const string JsonSuffix = ".json";

        private static readonly ILogger _logger = LoggerFactory.GetClassLogger("FileStorage");
        private readonly IFileService _fileService;
        private readonly IJsonPersistenceFormatter _jsonPersistenceFormatter;

        public FileStorage(IFileService fileService, IJsonPersistenceFormatter jsonPersistenceFormatter)
        {
            _jsonPersistenceFormatter = jsonPersistenceFormatter;
            _fileService = fileService;
        }

        /// <summary>
        /// A missing file gives Success with an empty dictionary. Crypto, IO, serialization and
        /// JSON errors give Failure. So does a NullReferenceException whose stack trace shows it
        /// came from BinaryFormatter.Deserialize. Any other exception gives Success with an empty
        /// dictionary, so callers must check the result kind to tell a broken file from an empty
        /// one.
        /// </summary>
        public ILoadStorageResult LoadStorageFrom(string filePath)
        {
            using(StartupPerformanceService.Instance.Measure($"LoadStorageFrom {filePath}"))
            {
                try
                {
                    var dictionary = LoadDictionaryFromJsonOrBinaryIfExists(filePath);
                    // Pairs are compared by key alone, so only the first pair seen for each key is
                    // kept before the result is copied into a new dictionary.
                    dictionary = dictionary.Distinct(new MementoMergeEqualityComparer())
                        .ToDictionary(pair => pair.Key, pair => pair.Value);
                    return LoadStorageResult.Success(dictionary);
                }
                catch (Exception ex)
                {
                    string errorMessage = $"Can not load settings from {filePath}";
                    if (ex is CryptographicException || ex is IOException || ex is SerializationException || ex is JsonException ||
                        ex is NullReferenceException && ex.StackTrace.Contains(
                            "System.Runtime.Serialization.Formatters.Binary.BinaryFormatter.Deserialize"))
                    {
                        _logger.Warn(ex, errorMessage);
                        return LoadStorageResult.Failure();
                    }
                    // Unexpected exceptions land here: they are logged at lower severity and
                    // loading continues with default (empty) settings instead of failing.
                    _logger.Info(ex, errorMessage);
                    _logger.DevError("Can not load settings");
                    var dictionary = new Dictionary<string, DynamicVariantType>();
                    return LoadStorageResult.Success(dictionary);
                }
            }
        }

        /// <summary>
        /// Returns the .json file's bytes decoded as UTF-8 without parsing them, so malformed JSON
        /// still returns true. A missing file or a read error returns false with rawJson set to
        /// empty. The bare-path legacy file is neither checked nor deleted here.
        /// </summary>
        public bool TryLoadStorageAsRawJson(string filePath, out string rawJson)
        {
            using(StartupPerformanceService.Instance.Measure($"LoadStorageAsRawJson {filePath}"))
            {
                var jsonFilename = filePath + JsonSuffix;
                if (!_fileService.FileExists(jsonFilename))
                {
                    _logger.Info($"File {jsonFilename} does not exist");
                    rawJson = string.Empty;
                    return false;
                }

                try
                {
                    string json;
                    using(StartupPerformanceService.Instance.Measure("ReadText"))
                    {
                        var jsonStringBytes = _fileService.ReadAllBytesSafe(jsonFilename);
                        json = Encoding.UTF8.GetString(jsonStringBytes);
                    }
                    rawJson = json;
                    return true;
                }
                catch (Exception ex)
                {
                    string errorMessage = $"Can not load raw json from {filePath}";
                    rawJson = string.Empty;
                    if (ex is CryptographicException || ex is IOException || ex is SerializationException || ex is JsonException)
                    {
                        _logger.Warn(ex, errorMessage);
                    }
                    else
                    {
                        _logger.Info(errorMessage);
                        _logger.Info(ex, "Can not load raw json");
                        _logger.DevError("Can not load raw json");
                    }
                    return false;
                }
            }
        }

        public async Task SaveStorageToFile(string filename, Dictionary<string, DynamicVariantType> storage)
        {
            _logger.Info($"SaveStorageToFile {filename}");
            // The directory comes from the path before .json is appended; for example
            // "/data/cfg/app" gives directory "/data/cfg" and file "/data/cfg/app.json". If
            // GetDirectoryName returns null, as for a root path, an ArgumentException is thrown.
            string directoryName = System.IO.Path.GetDirectoryName(filename) ?? throw new ArgumentException("could not get directory name from filename", nameof(filename));

            // A false result from the file service is treated as a full disk and thrown before
            // anything is serialized or written.
            if (!_fileService.CreateDirectoryIfNeeded(directoryName))
            {
                throw new ProbablyDiskFullIOException();
            }

            filename += JsonSuffix;

            string jsonString = await _jsonPersistenceFormatter.SerializeAsync(storage);
            byte[] jsonBytes = Encoding.UTF8.GetBytes(jsonString);

            // An empty serialization result skips the write, so an existing file on disk keeps its
            // old contents instead of being replaced by an empty one.
            if (jsonBytes.Length == 0)
            {
                _logger.DevError($"CTXM-14211: jsonString is empty. FileName: {filename}, storage:\n:{storage}");
                return;
            }

            await _fileService.WriteAllBytesSafeAsync(filename, jsonBytes);
        }

        /// <summary>
        /// Takes the same base path as the loaders and deletes both the derived .json file and the
        /// legacy file at the bare path.
        /// </summary>
        public void Remove(string filePath)
        {
            _fileService.TryDeleteFile(filePath + JsonSuffix);
            RemoveBinaryIfExists(filePath);
        }

        /// <summary>
        /// Deletes only the bare-path legacy file; the existence check skips the delete call when
        /// no such file is there.
        /// </summary>
        public void RemoveBinaryIfExists(string filePath)
        {
            if (_fileService.FileExists(filePath))
            {
                RemoveObsoletedBinary(filePath);
            }
        }

        /// <summary>
        /// The .json file wins whenever it exists. Otherwise the bare-path file is deleted unread
        /// and an empty dictionary is returned, so a first run and a retired legacy file both start
        /// from empty settings.
        /// </summary>
        private Dictionary<string, DynamicVariantType> LoadDictionaryFromJsonOrBinaryIfExists(string filePath)
        {
            var jsonFilename = filePath + JsonSuffix;
            Dictionary<string, DynamicVariantType> dictionary;
            if (_fileService.FileExists(jsonFilename))
            {
                dictionary = LoadJson(jsonFilename);
            }
            else
            {
                if (_fileService.FileExists(filePath))
                {
                    RemoveObsoletedBinary(filePath);
                }

                dictionary = new Dictionary<string, DynamicVariantType>();
            }

            return dictionary;
        }

        /// <summary>
        /// Exceptions from the delete are logged and swallowed, so a file that cannot be removed
        /// does not abort a load or a Remove call.
        /// </summary>
        private void RemoveObsoletedBinary(string filePath)
        {
            try
            {
                _logger.Info("Removing obsoleted binary file: '" + filePath + "'");
                _fileService.TryDeleteFile(filePath);
            }
            catch (Exception ex)
            {
                _logger.Info(ex);
            }
        }

        private Dictionary<string, DynamicVariantType> LoadJson(string jsonFilename)
        {
            string jsonString;
            using (StartupPerformanceService.Instance.Measure("ReadText"))
            {
                var jsonStringBytes = _fileService.ReadAllBytesSafe(jsonFilename);
                jsonString = Encoding.UTF8.GetString(jsonStringBytes);
            }

            _logger.Info($"Deserializable json string size = {jsonString.Length} chars");
            using (StartupPerformanceService.Instance.Measure("Deserialize"))
            {
                try
                {
                    // Parse errors are logged and handed on as a SerializationException, so the
                    // catch in LoadStorageFrom reports a Failure; read errors above this try
                    // propagate to it as they are.
                    return _jsonPersistenceFormatter.Deserialize(jsonString);
                }
                catch (Exception ex)
                {
                    _logger.Info(ex);
                    _logger.Info("Filename: " + jsonFilename);
                    _logger.DevError("Exception; Can not load settings from json file");
                    // The message carries the file name, and the parser's exception is kept as
                    // InnerException.
                    throw new SerializationException("Can not load settings from json file " + jsonFilename, ex);
                }
            }
        }

        /// <summary>
        /// Equality ignores values entirely, so two pairs with the same key but different values
        /// count as duplicates. GetHashCode hashes only the key to stay consistent with Equals.
        /// </summary>
        private sealed class MementoMergeEqualityComparer : IEqualityComparer<KeyValuePair<string, DynamicVariantType>>
        {
            public bool Equals(KeyValuePair<string, DynamicVariantType> x, KeyValuePair<string, DynamicVariantType> y)
            {
                return x.Key == y.Key;
            }

            public int GetHashCode(KeyValuePair<string, DynamicVariantType> obj)
            {
                return obj.Key.GetHashCode();
            }
        }
    }
}
