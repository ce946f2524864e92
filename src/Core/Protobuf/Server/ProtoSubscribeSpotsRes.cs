/*
 * Protobuf message with no fields; it serializes to zero bytes.
 */
using ProtoBuf;

namespace Core.Protobuf.Server;

[ProtoContract]
public class ProtoSubscribeSpotsRes
{
}
