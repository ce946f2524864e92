using ProtoBuf;

namespace Core.Protobuf.Common;

/// <summary>
/// Payload types of the messages both servers share. As in ProtoSocialPayloadType, a response is
/// its request plus one, and no member is 0.
/// </summary>
[ProtoContract]
public enum ProtoPayloadType
{
    PROTO_ERROR_RES = 50,
    PROTO_HEARTBEAT_EVENT = 51,

    PROTO_SYMBOLS_LIST_REQ = 60,
    PROTO_SYMBOLS_LIST_RES = 61,

    PROTO_SUBSCRIBE_SPOTS_REQ = 62,
    PROTO_SUBSCRIBE_SPOTS_RES = 63,

    PROTO_SPOT_EVENT = 64,

    PROTO_GET_TRENDBARS_REQ = 65,
    PROTO_GET_TRENDBARS_RES = 66,

    PROTO_TRADER_AUTH_REQ = 70,
    PROTO_TRADER_AUTH_RES = 71,
    PROTO_TRADER_AUTH_TOKEN_ERROR_RES = 72,

    PROTO_ORDER_LIST_REQ = 73,
    PROTO_ORDER_LIST_RES = 74,

    PROTO_AMEND_ORDER_REQ = 75,
    PROTO_AMEND_ORDER_RES = 76,

    PROTO_EXECUTION_EVENT = 77,

    PROTO_MARKET_DEPTH_REQ = 78,
    PROTO_MARKET_DEPTH_RES = 79,

    PROTO_SERVER_TIME_REQ = 80,
    PROTO_SERVER_TIME_RES = 81,

    PROTO_ECONOMIC_CALENDAR_REQ = 82,
    PROTO_ECONOMIC_CALENDAR_RES = 83
}
