/*
 * Protobuf message with no fields; it serializes to zero bytes.
 */
using ProtoBuf;

namespace Core.Protobuf.Social;

[ProtoContract]
public class ProtoSLConfirmAgreementRes
{
}
