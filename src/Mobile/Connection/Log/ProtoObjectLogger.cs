/*
 * Renders protobuf objects as readable log text by walking their public properties recursively.
 */
using System.Collections;
using System.Linq;
using Core.Container;

namespace Mobile.Connection.Log
{
    [Export(InstanceKind.Single, typeof(IProtoObjectLogger))]
    public sealed class ProtoObjectLogger : IProtoObjectLogger
    {
        public string GetLogMessageFor(object protoObject)
        {
            return protoObject == null ? "null" : Format(protoObject);
        }

        private static string Format(object value)
        {
            // The order of cases matters: strings are matched before IEnumerable because a string
            // is also a sequence of chars. A non-enum type in a Core.Protobuf namespace prints as
            // Name { Prop = value, ... }, and everything else uses ToString. For example, a list
            // holding 1 and 2 prints as [1, 2].
            return value switch
            {
                null => "null",
                string text => text,
                IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
                _ when value.GetType().Namespace?.StartsWith("Core.Protobuf") == true && !value.GetType().IsEnum =>
                    value.GetType().Name + " { " + string.Join(", ", value.GetType().GetProperties()
                        .Select(property => property.Name + " = " + Format(property.GetValue(value)))) + " }",
                _ => value.ToString()
            };
        }
    }
}
