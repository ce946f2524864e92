/*
 * Converts between a JSON string and a dictionary of DynamicVariantType values keyed by name, with
 * JsonPersistenceConverter handling the values in both directions. Reading matches property names
 * without regard to case, while writing keeps them case-sensitive. The async variant runs the same
 * synchronous Serialize on a thread-pool thread, so both produce identical output and both write
 * the same log line.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Core.Container;
using Core.Mapper;
using Core.Tools.Application.Instrumentation.Log;

namespace Mobile.Infrastructure.Persistence
{
    [Export(InstanceKind.Single, typeof(IJsonPersistenceFormatter))]
    public class JsonPersistenceFormatter : IJsonPersistenceFormatter
    {
        public async Task<string> SerializeAsync(Dictionary<string, DynamicVariantType> storage)
        {
            // Task.Run moves the serialization work off the caller's thread; any exception from
            // Serialize surfaces when the task is awaited.
            return await Task.Run(() => { return Serialize(storage); });
        }

        public Dictionary<string, DynamicVariantType> Deserialize(string jsonString)
        {
            // A JSON null literal deserializes to null, which is replaced by an empty dictionary
            // so callers never get null. Malformed JSON still throws.
            return JsonSerializer.Deserialize<Dictionary<string, DynamicVariantType>>(jsonString, _jsonDeserializerOptions) ?? new Dictionary<string, DynamicVariantType>();
        }

        public string Serialize(Dictionary<string, DynamicVariantType> storage)
        {
            _logger.Info(nameof(Serialize));
            return JsonSerializer.Serialize(storage, _jsonSerializerOptions);
        }

        private readonly JsonSerializerOptions _jsonDeserializerOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            Converters = { new JsonPersistenceConverter() }
        };

        private readonly JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = false,
            Converters = { new JsonPersistenceConverter() }
        };

        private readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(JsonPersistenceFormatter));
    }
}
