using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Mapper;

namespace Mobile.Infrastructure.Persistence
{
    /// <summary>
    /// Reads and writes a storage as a JSON file; the paths given have no ".json" suffix.
    /// </summary>
    public interface IFileStorage
    {
        ILoadStorageResult LoadStorageFrom(string filePath);
        bool TryLoadStorageAsRawJson(string filePath, out string rawJson);
        Task SaveStorageToFile(string filename, Dictionary<string, DynamicVariantType> storage);
        void Remove(string filePath);
        void RemoveBinaryIfExists(string filePath);
    }
}
