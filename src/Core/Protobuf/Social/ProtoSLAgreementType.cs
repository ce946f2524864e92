/*
 * Protobuf enum of agreement kinds; the wire format carries its number.
 */
using ProtoBuf;

namespace Core.Protobuf.Social;

[ProtoContract]
public enum ProtoSLAgreementType
{
    Eula = 1
}
