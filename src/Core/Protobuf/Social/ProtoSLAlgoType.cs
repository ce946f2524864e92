/*
 * Protobuf enum of algorithm kinds; the wire format carries numbers 1 and 2.
 */
using ProtoBuf;

namespace Core.Protobuf.Social;

[ProtoContract]
public enum ProtoSLAlgoType
{
    Web = 1,
    SlalgotypePlugin = 2
}
