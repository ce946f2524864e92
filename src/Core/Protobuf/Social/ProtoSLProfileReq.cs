using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// Asks for the signed-in user's profile.
/// </summary>
[ProtoContract]
public class ProtoSLProfileReq
{
}
