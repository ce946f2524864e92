using Core.Mapper;

namespace Mobile.Domain.Persistence;

/// <summary>
/// The stored objects of one storage file by identity.
/// </summary>
public interface IStorageCollection
{
    bool Contains(string identity);

    /// <summary>
    /// Null for an identity the storage does not hold.
    /// </summary>
    DynamicVariantType this[string identity] { get; set; }
}
