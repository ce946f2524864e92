/*
 * Protobuf request carrying one agreement type in field 1.
 */
using ProtoBuf;

namespace Core.Protobuf.Social;

[ProtoContract]
public class ProtoSLConfirmAgreementReq
{
    [ProtoMember(1)]
    public ProtoSLAgreementType AgreementType { get; set; }
}
