using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// Asks which agreements the signed-in user still has to confirm.
/// </summary>
[ProtoContract]
public class ProtoSLAgreementsReq
{
}
