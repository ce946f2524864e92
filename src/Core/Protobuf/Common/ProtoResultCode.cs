/*
 * Protobuf enum of result codes; the wire format carries these numbers, not the names.
 */
using ProtoBuf;

namespace Core.Protobuf.Common;

[ProtoContract]
public enum ProtoResultCode
{
    RetTraderFlagInvalid = 1,
    RetAccessDenied = 2,
    RetTicketExpired = 3,
    RetLoginOrPasswordInvalid = 4,
    RetUnsupportedOperation = 5,
    RetLoginRequired = 6
}
