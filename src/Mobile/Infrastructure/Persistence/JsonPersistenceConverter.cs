/*
 * Converts DynamicVariantType to and from JSON as an array of objects, one per entry of its Data,
 * each holding a "key" string and a "value". Write chooses the JSON shape from the runtime type of
 * each value. Plain scalars become JSON primitives. Nested variants, lists and dictionaries become
 * an object whose "$type" property holds one of the identifiers below, with the contents under
 * "$values" or as the object's own properties. Read reverses this: it switches on the JSON value
 * kind and, for objects, on the "$type" string, and rebuilds the matching collection. Nested
 * variants go back through JsonSerializer with the same options in both directions, so the format
 * recurses to any depth. Scalars carry no type marker, so a value can come back as a different CLR
 * type than the one it was written from.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Core.Mapper;
using Mobile.Domain.Application.Themes;
using Mobile.Domain.Chart;
using Mobile.Domain.Drawings;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Extensions;

namespace Mobile.Infrastructure.Persistence
{
    /// <summary>
    /// The nested Serialize and Deserialize calls for DynamicVariantType come back to this
    /// converter only if the options passed in select it for that type.
    /// </summary>
    public class JsonPersistenceConverter : JsonConverter<DynamicVariantType>
    {
        /// <summary>
        /// A single static logger shared by all instances. Each unsupported case below logs the
        /// offending value or type at Info and then reports it through DevError.
        /// </summary>
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(JsonPersistenceConverter));

        /// <summary>
        /// These type identifiers are written into "$type" by Write and compared against it by
        /// Read, so each collection shape must use the same constant on both sides. Previously
        /// stored JSON matches only while these strings stay exactly as they are. Any other string
        /// falls through to the Type.GetType fallback.
        /// </summary>
        private const string ObjectStorageListId = "System.Collections.Generic.List`1[[Core.Mapper.IObjectStorage, Core.Mapper]], mscorlib";
        private const string DateTimeListId = "System.Collections.Generic.List`1[[System.DateTime, mscorlib]], mscorlib";
        private const string StringListId = "System.Collections.Generic.List`1[[System.String, mscorlib]], mscorlib";
        private const string LongObjectStorageDictionaryId = "System.Collections.Generic.Dictionary`2[[System.Int64, mscorlib],[Core.Mapper.IObjectStorage, Core.Mapper]], mscorlib";
        private const string StringObjectStorageDictionaryId = "System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[Core.Mapper.IObjectStorage, Core.Mapper]], mscorlib";
        private const string DrawingTypeObjectStorageDictionaryId = "System.Collections.Generic.Dictionary`2[[Mobile.Domain.Drawings.DrawingType, Mobile.Domain],[Core.Mapper.IObjectStorage, Core.Mapper]], mscorlib";
        private const string ThemeObjectStorageDictionaryId = "System.Collections.Generic.Dictionary`2[[Mobile.ViewModels.Chart.Colors.Persistence.Theme, Mobile.ViewModels],[Core.Mapper.IObjectStorage, Core.Mapper]], mscorlib";
        private const string ChartColorParameterObjectStorageDictionaryId = "System.Collections.Generic.Dictionary`2[[Mobile.ViewModels.Chart.Colors.ChartColorParameter, Mobile.ViewModels],[Core.Mapper.IObjectStorage, Core.Mapper]], mscorlib";
        private const string IntDecimalDictionaryId = "System.Collections.Generic.Dictionary`2[[System.Int32, mscorlib],[System.Decimal, mscorlib]], mscorlib";
        private const string LongBoolDictionaryId = "System.Collections.Generic.Dictionary`2[[System.Int64, mscorlib],[System.Boolean, mscorlib]], mscorlib";
        private const string LongLongDictionaryId = "System.Collections.Generic.Dictionary`2[[System.Int64, mscorlib],[System.Int64, mscorlib]], mscorlib";
        private const string LongStringDictionaryId = "System.Collections.Generic.Dictionary`2[[System.Int64, mscorlib],[System.String, mscorlib]], mscorlib";
        private const string StringStringDictionaryId = "System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.String, mscorlib]], mscorlib";
        private const string StringDecimalDictionaryId = "System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.Decimal, mscorlib]], mscorlib";
        /// <summary>
        /// Marks a nested variant wrapper. WriteDynamicObject also writes it as the "$type" of each
        /// element in IObjectStorage lists and dictionaries, though Read does not check it there.
        /// </summary>
        private const string DynamicVariantTypeId = "Core.Mapper.DynamicVariantType, Core.Mapper";


        /// <summary>
        /// "$type" and "$values" name the wrapper properties of typed objects; "key" and "value"
        /// name the two properties of each top-level entry. Read looks these up through
        /// GetPropertyCaseInsensitive, but the dictionary loops skip "$type" by an exact,
        /// case-sensitive name match.
        /// </summary>
        private const string TypePropertyName = "$type";
        private const string ValuesPropertyName = "$values";
        private const string ValuePropertyName = "value";
        private const string KeyPropertyName = "key";

        /// <summary>
        /// Expects the token to be a JSON array of entry objects; EnumerateArray throws
        /// InvalidOperationException for any other kind. Entries are added in array order. An entry
        /// whose number or value kind has no branch is logged and left out, so the result can hold
        /// fewer entries than the array.
        /// </summary>
        public override DynamicVariantType Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            // ParseValue consumes the whole value from the reader, which a converter must do
            // before it returns. It also yields a DOM that the branches below can walk in any
            // order.
            JsonElement variantTypesElement = JsonElement.ParseValue(ref reader);

            DynamicVariantType result = new DynamicVariantType();

            foreach (JsonElement variantTypeElement in variantTypesElement.EnumerateArray())
            {
                // GetString gives a null name for a JSON null key and throws
                // InvalidOperationException for a key that is not a string.
                string name = variantTypeElement.GetPropertyCaseInsensitive(KeyPropertyName).GetString();

                JsonElement valueElement = variantTypeElement.GetPropertyCaseInsensitive(ValuePropertyName);
                switch (valueElement.ValueKind)
                {
                    case JsonValueKind.Number:
                    {
                        // Integer parses are tried with long first, so every integer that fits in
                        // a long comes back as long, whatever CLR type it was written from. An int
                        // 5 or a byte 5 both read as long 5. Only integers above long.MaxValue,
                        // such as 18446744073709551615, reach the ulong branch.
                        if (valueElement.TryGetInt64(out long l))
                        {
                            result.Add(name, l);
                        }
                        else if (valueElement.TryGetUInt64(out ulong ul))
                        {
                            result.Add(name, ul);
                        }
                        else if (valueElement.TryGetUInt32(out uint i))
                        {
                            result.Add(name, i);
                        }
                        else if (valueElement.TryGetDecimal(out decimal m))
                        {
                            result.Add(name, m);
                        }
                        else
                        {
                            _logger.Info($"Type {valueElement}");
                            _logger.DevError("Unsupported number value");
                        }

                        break;
                    }

                    // JSON true and false map straight to bool, matching Write's WriteBooleanValue
                    // branch.
                    case JsonValueKind.False:
                    {
                        result.Add(name, false);
                        break;
                    }

                    case JsonValueKind.True:
                    {
                        result.Add(name, true);
                        break;
                    }

                    // The key is kept with a null value, mirroring Write's WriteNullValue branch
                    // for null entries.
                    case JsonValueKind.Undefined:
                    case JsonValueKind.Null:
                    {
                        result.Add(name, null);
                        break;
                    }

                    // Every JSON string comes back as string. This includes the TimeSpan and Guid
                    // values Write stores with ToString and, under default DateTime handling,
                    // DateTime values too, because nothing marks their original type.
                    case JsonValueKind.String:
                    {
                        result.Add(name, valueElement.GetString());
                        break;
                    }

                    case JsonValueKind.Object:
                    {
                        // Every object value is expected to carry "$type", and its string picks
                        // the branch. The first three comparisons ignore case; the later ones use
                        // == and so match only the exact case.
                        string valueType = valueElement.GetPropertyCaseInsensitive(TypePropertyName).GetString();

                        if (string.Equals(valueType, DynamicVariantTypeId, System.StringComparison.OrdinalIgnoreCase))
                        {
                            // The counterpart of WriteDynamicObject: the "$values" object is
                            // handed back to the serializer as a DynamicVariantType.
                            result.Add(name, JsonSerializer.Deserialize<DynamicVariantType>(valueElement.GetPropertyCaseInsensitive(ValuesPropertyName), options));
                        }
                        else if (string.Equals(valueType, DateTimeListId, System.StringComparison.OrdinalIgnoreCase))
                        {
                            // Typed lists are stored as a wrapper holding a JSON array under
                            // "$values", which the serializer reads directly into the list type.
                            result.Add(name, JsonSerializer.Deserialize<List<System.DateTime>>(valueElement.GetPropertyCaseInsensitive(ValuesPropertyName), options));
                        }
                        else if (string.Equals(valueType, StringListId, System.StringComparison.OrdinalIgnoreCase))
                        {
                            result.Add(name, JsonSerializer.Deserialize<List<string>>(valueElement.GetPropertyCaseInsensitive(ValuesPropertyName), options));
                        }
                        else if (string.Equals(valueType, ObjectStorageListId, System.StringComparison.OrdinalIgnoreCase))
                        {
                            // Each array element is itself a wrapper written by
                            // WriteDynamicObject. Only its "$values" is read and its own "$type"
                            // is ignored. The result is a List<IObjectStorage>, the exact type
                            // Write tests for, so the list round-trips as the same type.
                            List<IObjectStorage> storageList = new List<IObjectStorage>();

                            foreach (JsonElement storageElement in valueElement.GetPropertyCaseInsensitive(ValuesPropertyName).EnumerateArray())
                            {
                                storageList.Add(JsonSerializer.Deserialize<DynamicVariantType>(storageElement.GetPropertyCaseInsensitive(ValuesPropertyName), options));
                            }

                            result.Add(name, storageList);
                        }
                        else if (valueType == LongObjectStorageDictionaryId)
                        {
                            Dictionary<long, IObjectStorage> storageDictionary = new Dictionary<long, IObjectStorage>();

                            // In dictionary shapes the entries are properties of the wrapper
                            // object itself, next to "$type", so that one property is skipped by
                            // name. Every other property name is a key that must be converted
                            // back.
                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // Convert.ToInt64 turns a name such as "42" into 42L and throws
                                // FormatException on non-numeric text. Dictionary.Add throws
                                // ArgumentException when two names give the same key, for example
                                // "7" and "07", and that aborts the whole read.
                                storageDictionary.Add(System.Convert.ToInt64(property.Name),
                                    JsonSerializer.Deserialize<DynamicVariantType>(property.Value.GetPropertyCaseInsensitive(ValuesPropertyName), options));
                            }

                            result.Add(name, storageDictionary);
                        }
                        else if (valueType == StringObjectStorageDictionaryId)
                        {
                            Dictionary<string, IObjectStorage> storageDictionary = new Dictionary<string, IObjectStorage>();

                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // String keys are used exactly as written, and each value is
                                // unwrapped from its WriteDynamicObject wrapper through "$values".
                                storageDictionary.Add(property.Name, JsonSerializer.Deserialize<DynamicVariantType>(property.Value.GetPropertyCaseInsensitive(ValuesPropertyName), options));
                            }

                            result.Add(name, storageDictionary);
                        }
                        else if (valueType == DrawingTypeObjectStorageDictionaryId)
                        {
                            Dictionary<DrawingType, IObjectStorage> storageDictionary = new Dictionary<DrawingType, IObjectStorage>();

                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // Enum keys are stored by name through ToString and parsed back
                                // with Enum.Parse. An unknown name throws ArgumentException and
                                // aborts the read, unlike the ChartColorParameter branch. A purely
                                // numeric name such as "3" parses even if no member has that
                                // value.
                                storageDictionary.Add(System.Enum.Parse<DrawingType>(property.Name), JsonSerializer.Deserialize<DynamicVariantType>(property.Value.GetPropertyCaseInsensitive(ValuesPropertyName), options));
                            }

                            result.Add(name, storageDictionary);
                        }
                        else if (valueType == StringDecimalDictionaryId)
                        {
                            Dictionary<string, decimal> storageDictionary = new Dictionary<string, decimal>();

                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // GetDecimal throws InvalidOperationException when the value is
                                // not a JSON number and FormatException when it does not fit a
                                // decimal.
                                storageDictionary.Add(property.Name, property.Value.GetDecimal());
                            }

                            result.Add(name, storageDictionary);
                        }
                        else if (valueType == IntDecimalDictionaryId)
                        {
                            Dictionary<int, decimal> storageDictionary = new Dictionary<int, decimal>();

                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // Convert.ToInt32 throws OverflowException for a name outside the
                                // int range, such as "3000000000".
                                storageDictionary.Add(System.Convert.ToInt32(property.Name),
                                    property.Value.GetDecimal());
                            }

                            result.Add(name, storageDictionary);
                        }
                        else if (valueType == LongBoolDictionaryId)
                        {
                            Dictionary<long, bool> storageDictionary = new Dictionary<long, bool>();

                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // GetBoolean accepts only JSON true or false; any other kind
                                // throws InvalidOperationException.
                                storageDictionary.Add(System.Convert.ToInt64(property.Name),
                                   property.Value.GetBoolean());
                            }

                            result.Add(name, storageDictionary);
                        }
                        else if (valueType == LongLongDictionaryId)
                        {
                            Dictionary<long, long> storageDictionary = new Dictionary<long, long>();

                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // GetInt64 throws FormatException for a number with a fraction or
                                // one outside the long range.
                                storageDictionary.Add(System.Convert.ToInt64(property.Name),
                                    property.Value.GetInt64());
                            }

                            result.Add(name, storageDictionary);
                        }
                        else if (valueType == LongStringDictionaryId)
                        {
                            Dictionary<long, string> storageDictionary = new Dictionary<long, string>();

                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // GetString returns null for a JSON null, which is what Write's
                                // WriteStringValue emits for a null string, so null values survive
                                // the round trip.
                                storageDictionary.Add(System.Convert.ToInt64(property.Name),
                                    property.Value.GetString());
                            }

                            result.Add(name, storageDictionary);
                        }
                        else if (valueType == StringStringDictionaryId)
                        {
                            Dictionary<string, string> storageDictionary = new Dictionary<string, string>();

                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // String keys and string values are taken as they stand.
                                storageDictionary.Add(property.Name, property.Value.GetString());
                            }

                            result.Add(name, storageDictionary);
                        }
                        else if (valueType == ThemeObjectStorageDictionaryId)
                        {
                            Dictionary<Theme, IObjectStorage> storageDictionary = new Dictionary<Theme, IObjectStorage>();

                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // Follows the same rules as the DrawingType branch: names parsed
                                // with Enum.Parse and values unwrapped through "$values".
                                storageDictionary.Add(System.Enum.Parse<Theme>(property.Name), JsonSerializer.Deserialize<DynamicVariantType>(property.Value.GetPropertyCaseInsensitive(ValuesPropertyName), options));
                            }

                            result.Add(name, storageDictionary);
                        }
                        else if (valueType == ChartColorParameterObjectStorageDictionaryId)
                        {
                            Dictionary<ChartColorParameter, IObjectStorage> storageDictionary = new Dictionary<ChartColorParameter, IObjectStorage>();

                            foreach (JsonProperty property in valueElement.EnumerateObject())
                            {
                                if (property.Name == TypePropertyName) continue;
                                // Unlike the other enum-keyed branches, a name that does not parse
                                // is logged and skipped, so the rest of the dictionary still
                                // loads. The try covers the whole body, so an ArgumentException
                                // from Add on a repeated name is also skipped rather than thrown.
                                try
                                {
                                    ChartColorParameter parameter = System.Enum.Parse<ChartColorParameter>(property.Name);
                                    storageDictionary.Add(parameter, JsonSerializer.Deserialize<DynamicVariantType>(property.Value.GetPropertyCaseInsensitive(ValuesPropertyName), options));
                                }
                                catch (System.ArgumentException)
                                {
                                    // Skip parameters that no longer exist in the enum
                                    _logger.Info($"Skipping obsolete ChartColorParameter value: {property.Name}");
                                }
                            }

                            result.Add(name, storageDictionary);
                        }
                        else
                        {
                            // Any other "$type" is logged as unexpected but still read by
                            // resolving the name to a type. If "$type" is missing, valueType is
                            // null and Type.GetType throws ArgumentNullException.
                            _logger.Info($"Type {valueElement}");
                            _logger.DevError("Reading unsupported object value");

                            // Write stores the type's assembly-qualified name, which Type.GetType
                            // finds in its assembly. A name it cannot resolve gives null, and the
                            // Deserialize call below throws.
                            System.Type genericType = System.Type.GetType(valueType);
                            object deserialized = JsonSerializer.Deserialize(valueElement.GetPropertyCaseInsensitive(ValuesPropertyName), genericType, options);
                            result.Add(name, deserialized);
                        }

                        break;
                    }

                    // JSON arrays have no branch here, so an entry holding one is logged and
                    // dropped. Write never emits a bare array as a value because every collection
                    // it writes is wrapped in an object.
                    default:
                    {
                        _logger.Info($"Type {valueElement.ValueKind}");
                        _logger.DevError("Unsupported indicator parameter type");
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Emits one object per entry of value.Data, in that collection's enumeration order, with
        /// "key" written before "value". Type tests match exact generic types, so a List&lt;int&gt;
        /// or a Dictionary&lt;int, string&gt; matches no named branch and falls through to the
        /// fallback.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, DynamicVariantType value, JsonSerializerOptions options)
        {
            writer.WriteStartArray();

            foreach (KeyValuePair<string, object> variantType in value.Data)
            {
                writer.WriteStartObject();

                writer.WritePropertyName(KeyPropertyName);
                writer.WriteStringValue(variantType.Key);

                writer.WritePropertyName(ValuePropertyName);

                // Null is tested first because the later type patterns never match null, and the
                // fallback branch calls GetType on the value.
                if (variantType.Value == null)
                {
                    writer.WriteNullValue();
                }
                else if (variantType.Value is string s)
                {
                    writer.WriteStringValue(s);
                }
                else if (variantType.Value is bool b)
                {
                    writer.WriteBooleanValue(b);
                }
                else if (variantType.Value is int i)
                {
                    writer.WriteNumberValue(i);
                }
                else if (variantType.Value is uint ui)
                {
                    writer.WriteNumberValue(ui);
                }
                else if (variantType.Value is byte by)
                {
                    writer.WriteNumberValue(by);
                }
                else if (variantType.Value is double d)
                {
                    writer.WriteNumberValue(d);
                }
                else if (variantType.Value is float f)
                {
                    writer.WriteNumberValue(f);
                }
                else if (variantType.Value is long l)
                {
                    writer.WriteNumberValue(l);
                }
                else if (variantType.Value is ulong ul)
                {
                    writer.WriteNumberValue(ul);
                }
                else if (variantType.Value is decimal m)
                {
                    writer.WriteNumberValue(m);
                }
                else if (variantType.Value is System.TimeSpan time)
                {
                    // TimeSpan and Guid are stored with ToString and read back as plain strings.
                    // For example, a TimeSpan of 90 minutes is stored as "01:30:00".
                    writer.WriteStringValue(time.ToString());
                }
                else if (variantType.Value is System.Guid guid)
                {
                    writer.WriteStringValue(guid.ToString());
                }
                else if (variantType.Value is System.DateTime dateTime)
                {
                    // The serializer writes the DateTime, so any DateTime handling configured in
                    // the options applies.
                    JsonSerializer.Serialize(writer, dateTime, options);
                }
                else if (variantType.Value is DynamicVariantType internalDynamicType)
                {
                    // A nested variant is wrapped with the DynamicVariantType identifier, which
                    // Read's first object branch unwraps.
                    WriteDynamicObject(writer, options, internalDynamicType);
                }
                else if (variantType.Value is List<IObjectStorage> storageList)
                {
                    // Each element gets its own wrapper, which matches Read looking up "$values"
                    // on every array element.
                    writer.WriteStartObject();
                    writer.WritePropertyName(TypePropertyName);
                    writer.WriteStringValue(ObjectStorageListId);
                    writer.WritePropertyName(ValuesPropertyName);
                    writer.WriteStartArray();
                    foreach (IObjectStorage storage in storageList)
                    {
                        WriteDynamicObject(writer, options, storage);
                    }
                    writer.WriteEndArray();
                    writer.WriteEndObject();
                }
                else if (variantType.Value is List<System.DateTime> dateTimeList)
                {
                    // The lock is held on the list instance while it is serialized. It keeps out
                    // only code that locks the same instance while changing it. The IObjectStorage
                    // lists and dictionaries are written without a lock.
                    lock (dateTimeList)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName(TypePropertyName);
                        writer.WriteStringValue(DateTimeListId);
                        writer.WritePropertyName(ValuesPropertyName);
                        JsonSerializer.Serialize(writer, dateTimeList, options);
                        writer.WriteEndObject();
                    }
                }
                else if (variantType.Value is List<string> stringList)
                {
                    lock (stringList)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName(TypePropertyName);
                        writer.WriteStringValue(StringListId);
                        writer.WritePropertyName(ValuesPropertyName);
                        JsonSerializer.Serialize(writer, stringList, options);
                        writer.WriteEndObject();
                    }
                }
                else if (variantType.Value is Dictionary<long, IObjectStorage> storageDictionary)
                {
                    // For dictionaries, "$type" is written first and each entry follows as a
                    // property of the same object. Read's loops skip "$type" and treat every other
                    // property as a key.
                    writer.WriteStartObject();
                    writer.WritePropertyName(TypePropertyName);
                    writer.WriteStringValue(LongObjectStorageDictionaryId);

                    foreach (KeyValuePair<long, IObjectStorage> pair in storageDictionary)
                    {
                        // Keys are written with ToString and read back with Convert.ToInt64, so
                        // both sides use the same decimal text, e.g. 42 becomes "42".
                        writer.WritePropertyName(pair.Key.ToString());
                        WriteDynamicObject(writer, options, pair.Value);
                    }

                    writer.WriteEndObject();
                }
                else if (variantType.Value is Dictionary<string, IObjectStorage> stringDictionary)
                {
                    writer.WriteStartObject();
                    writer.WritePropertyName(TypePropertyName);
                    writer.WriteStringValue(StringObjectStorageDictionaryId);

                    foreach (KeyValuePair<string, IObjectStorage> pair in stringDictionary)
                    {
                        // String keys are written verbatim as property names, matching Read's use
                        // of the names unchanged.
                        writer.WritePropertyName(pair.Key);
                        WriteDynamicObject(writer, options, pair.Value);
                    }

                    writer.WriteEndObject();
                }
                else if (variantType.Value is Dictionary<string, decimal> stringDecimalDictionary)
                {
                    lock (stringDecimalDictionary)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName(TypePropertyName);
                        writer.WriteStringValue(StringDecimalDictionaryId);

                        foreach (KeyValuePair<string, decimal> pair in stringDecimalDictionary)
                        {
                            writer.WritePropertyName(pair.Key);
                            // Values are written as bare JSON numbers, which Read reads back with
                            // GetDecimal.
                            writer.WriteNumberValue(pair.Value);
                        }

                        writer.WriteEndObject();
                    }
                }
                else if (variantType.Value is Dictionary<int, decimal> intDecimalDictionary)
                {
                    lock (intDecimalDictionary)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName(TypePropertyName);
                        writer.WriteStringValue(IntDecimalDictionaryId);

                        foreach (KeyValuePair<int, decimal> pair in intDecimalDictionary)
                        {
                            // int keys are written as text here and converted back by
                            // Convert.ToInt32 in Read.
                            writer.WritePropertyName(pair.Key.ToString());
                            writer.WriteNumberValue(pair.Value);
                        }

                        writer.WriteEndObject();
                    }
                }
                else if (variantType.Value is Dictionary<long, bool> longBoolDictionary)
                {
                    lock (longBoolDictionary)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName(TypePropertyName);
                        writer.WriteStringValue(LongBoolDictionaryId);

                        foreach (KeyValuePair<long, bool> pair in longBoolDictionary)
                        {
                            writer.WritePropertyName(pair.Key.ToString());
                            // Values are written as JSON booleans, the only kind GetBoolean in
                            // Read accepts.
                            writer.WriteBooleanValue(pair.Value);
                        }

                        writer.WriteEndObject();
                    }
                }
                else if (variantType.Value is Dictionary<long, long> longLongDictionary)
                {
                    lock (longLongDictionary)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName(TypePropertyName);
                        writer.WriteStringValue(LongLongDictionaryId);

                        foreach (KeyValuePair<long, long> pair in longLongDictionary)
                        {
                            writer.WritePropertyName(pair.Key.ToString());
                            // Values are written as JSON numbers and read back with GetInt64.
                            writer.WriteNumberValue(pair.Value);
                        }

                        writer.WriteEndObject();
                    }
                }
                else if (variantType.Value is Dictionary<long, string> longStringDictionary)
                {
                    lock (longStringDictionary)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName(TypePropertyName);
                        writer.WriteStringValue(LongStringDictionaryId);

                        foreach (KeyValuePair<long, string> pair in longStringDictionary)
                        {
                            writer.WritePropertyName(pair.Key.ToString());
                            // A null string value is written as JSON null, which Read's GetString
                            // turns back into null.
                            writer.WriteStringValue(pair.Value);
                        }

                        writer.WriteEndObject();
                    }
                }
                else if (variantType.Value is Dictionary<string, string> stringStringDictionary)
                {
                    lock (stringStringDictionary)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName(TypePropertyName);
                        writer.WriteStringValue(StringStringDictionaryId);

                        foreach (KeyValuePair<string, string> pair in stringStringDictionary)
                        {
                            writer.WritePropertyName(pair.Key);
                            // Keys and values are both written as text; Read restores them
                            // unchanged.
                            writer.WriteStringValue(pair.Value);
                        }

                        writer.WriteEndObject();
                    }
                }
                else if (variantType.Value is Dictionary<Theme, IObjectStorage> themeDictionary)
                {
                    writer.WriteStartObject();
                    writer.WritePropertyName(TypePropertyName);
                    writer.WriteStringValue(ThemeObjectStorageDictionaryId);

                    foreach (KeyValuePair<Theme, IObjectStorage> pair in themeDictionary)
                    {
                        // Enum keys are written by member name, the form Enum.Parse expects in
                        // Read.
                        writer.WritePropertyName(pair.Key.ToString());
                        WriteDynamicObject(writer, options, pair.Value);
                    }

                    writer.WriteEndObject();
                }
                else if (variantType.Value is Dictionary<ChartColorParameter, IObjectStorage> chartColorParameterDictionary)
                {
                    writer.WriteStartObject();
                    writer.WritePropertyName(TypePropertyName);
                    writer.WriteStringValue(ChartColorParameterObjectStorageDictionaryId);

                    foreach (KeyValuePair<ChartColorParameter, IObjectStorage> pair in chartColorParameterDictionary)
                    {
                        // Names written here are later checked in Read, which logs and skips any
                        // that no longer parse.
                        writer.WritePropertyName(pair.Key.ToString());
                        WriteDynamicObject(writer, options, pair.Value);
                    }

                    writer.WriteEndObject();
                }
                else if (variantType.Value is Dictionary<DrawingType, IObjectStorage> drawingTypeDictionary)
                {
                    writer.WriteStartObject();
                    writer.WritePropertyName(TypePropertyName);
                    writer.WriteStringValue(DrawingTypeObjectStorageDictionaryId);

                    foreach (KeyValuePair<DrawingType, IObjectStorage> pair in drawingTypeDictionary)
                    {
                        // DrawingType names are read back with Enum.Parse, which aborts the whole
                        // read on a name it does not know.
                        writer.WritePropertyName(pair.Key.ToString());
                        WriteDynamicObject(writer, options, pair.Value);
                    }

                    writer.WriteEndObject();
                }
                else
                {
                    // Any other type is logged, then wrapped with its assembly-qualified name so
                    // Read can try to resolve it with Type.GetType. The serializer writes the
                    // value itself under "$values".
                    _logger.Info("Type " + variantType.Value.GetType().FullName);
                    _logger.DevError("Writing unsupported object value");

                    writer.WriteStartObject();
                    writer.WritePropertyName(TypePropertyName);
                    writer.WriteStringValue(variantType.Value.GetType().AssemblyQualifiedName);
                    writer.WritePropertyName(ValuesPropertyName);
                    JsonSerializer.Serialize(writer, variantType.Value, options);
                    writer.WriteEndObject();
                }

                // Closes the entry object opened before "key"; it must pair with that
                // WriteStartObject so the array stays well formed.
                writer.WriteEndObject();
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Writes the wrapper used for nested variants and for the elements of every IObjectStorage
        /// list and dictionary. The as cast gives null for any IObjectStorage that is not a
        /// DynamicVariantType. The serializer then writes null under "$values", and Read passes
        /// that null back to the serializer.
        /// </summary>
        private static void WriteDynamicObject(Utf8JsonWriter writer, JsonSerializerOptions options, IObjectStorage dynamicVariantType)
        {
            writer.WriteStartObject();
            writer.WritePropertyName(TypePropertyName);
            writer.WriteStringValue(DynamicVariantTypeId);
            writer.WritePropertyName(ValuesPropertyName);
            JsonSerializer.Serialize(writer, dynamicVariantType as DynamicVariantType, options);
            writer.WriteEndObject();
        }
    }
}
