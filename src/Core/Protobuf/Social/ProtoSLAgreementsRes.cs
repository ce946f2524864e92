/*
 * Protobuf response listing agreement types in field 1; the list starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Core.Protobuf.Social;

[ProtoContract]
public class ProtoSLAgreementsRes
{
    [ProtoMember(1)]
    public List<ProtoSLAgreementType> PendingAgreements { get; set; } = new();
}
