/*
 * Writes selected inbound message bodies to the log as protobuf bytes encoded in Base64, for UI
 * tests to read back. Nothing is logged unless test tools are enabled, the specific DTO
 * serialization switch is on and the body's type is in UITestsStrings.LoggedProtoTypes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Core.Tools.Application.Instrumentation;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Domain.Instrumentation;
using ProtoBuf;

namespace Mobile.Connection.Handlers.Inbound
{
    public class UITestsResponseLogger
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(UITestsResponseLogger));

        public static void Log(object body)
        {
            if (!TestTools.AreEnabled)
            {
                return;
            }

            if (!UITestsStrings.SpecificUITestsDtoSerializationOn)
            {
                return;
            }

            Type messageBodyType = body.GetType();
            if (!UITestsStrings.LoggedProtoTypes.Contains(messageBodyType))
            {
                return;
            }

            using (var stream = new MemoryStream())
            {
                // The body is serialized with protobuf-net, so its type must be a contract that
                // serializer can handle.
                Serializer.Serialize(stream, body);
                string serializedBody = Convert.ToBase64String(stream.ToArray());
                _logger.Info(SplitUITestsStringToLines($"{messageBodyType.Name} UITests logged{Environment.NewLine}[{serializedBody}]"));
            }
        }

        private static string SplitUITestsStringToLines(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;

            var result = new StringBuilder();
            // Lines are cut every 250 characters, counting the newline already in the text. A
            // 600-character string yields lines of 250, 250 and 100 characters, each ending in a
            // newline.
            int maxIndex = 250;
            for (int index = 0; index < input.Length;)
            {
                int nextIndex = Math.Min(index + maxIndex, input.Length);
                result.AppendLine(input.Substring(index, nextIndex - index));
                index = nextIndex;
            }

            return result.ToString();
        }
    }
}
