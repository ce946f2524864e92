using System;
using System.Buffers.Binary;
using System.IO;
using Core.Protobuf;
using ProtoBuf;

namespace Mobile.Connection.Connection.Protocol
{
    /// <summary>
    /// A frame is a 4-byte big-endian length followed by that many bytes of a ProtoMessage.
    /// </summary>
    public static class ProtoFrames
    {
        public const int LengthSize = 4;

        public static byte[] Encode(object message, string clientMsgId)
        {
            using var payload = new MemoryStream();
            Serializer.NonGeneric.Serialize(payload, message);

            using var body = new MemoryStream();
            Serializer.Serialize(body, new ProtoMessage
            {
                PayloadType = ProtoMessageTypes.GetPayloadType(message.GetType()),
                Payload = payload.ToArray(),
                ClientMsgId = clientMsgId
            });

            var frame = new byte[LengthSize + body.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, (int)body.Length);
            body.ToArray().CopyTo(frame, LengthSize);
            return frame;
        }

        /// <summary>
        /// The message in a frame's body with its ClientMsgId; a null message for a payload type
        /// not known here.
        /// </summary>
        public static (object Message, string ClientMsgId, uint PayloadType) Decode(ReadOnlySpan<byte> body)
        {
            var protoMessage = Serializer.Deserialize<ProtoMessage>(body);
            var message = ProtoMessageTypes.TryGetType(protoMessage.PayloadType, out var type)
                ? Serializer.NonGeneric.Deserialize(type, new MemoryStream(protoMessage.Payload ?? Array.Empty<byte>()))
                : null;
            return (message, protoMessage.ClientMsgId, protoMessage.PayloadType);
        }
    }
}
