using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// Asks for the algorithms the signed-in user has access to.
/// </summary>
[ProtoContract]
public class ProtoSLAlgoAccessListReq
{
}
