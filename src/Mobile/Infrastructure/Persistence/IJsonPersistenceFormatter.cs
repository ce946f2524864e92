/*
 * Converts the storage dictionary, keyed by memento identity, to a JSON string and back;
 * serialization is offered in both synchronous and asynchronous form.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Mapper;

namespace Mobile.Infrastructure.Persistence
{
    public interface IJsonPersistenceFormatter
    {
        Task<string> SerializeAsync(Dictionary<string, DynamicVariantType> storage);
        string Serialize(Dictionary<string, DynamicVariantType> storage);
        Dictionary<string, DynamicVariantType> Deserialize(string jsonString);
    }
}
