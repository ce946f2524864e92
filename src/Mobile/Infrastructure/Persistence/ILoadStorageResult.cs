using System.Collections.Generic;
using Core.Mapper;

namespace Mobile.Infrastructure.Persistence
{
    public interface ILoadStorageResult
    {
        Dictionary<string, DynamicVariantType> Storage { get; }

        /// <summary>
        /// False when the file was there but could not be read.
        /// </summary>
        bool IsStorageDecryptable { get; }
    }
}
