/*
 * Holds a two-way table between message classes and their numeric payload types, built once by the
 * static constructor. Decoding turns a received number into a class with TryGetType, which reports
 * an unknown number as false instead of failing. Encoding turns a class into its number with
 * GetPayloadType, which throws for a class that is not in the table. Numbers from the common and
 * the social payload enums share one number space here.
 */
using System;
using System.Collections.Generic;
using Core.Protobuf.Common;
using Core.Protobuf.Server;
using Core.Protobuf.Social;

namespace Mobile.Connection.Connection.Protocol
{
    /// <summary>
    /// The payload type number of each message class, in both directions.
    /// </summary>
    public static class ProtoMessageTypes
    {
        /// <summary>
        /// Payload type to class; filled only by Add, so only while the static constructor runs.
        /// </summary>
        private static readonly Dictionary<uint, Type> _typesByPayloadType = new();
        /// <summary>
        /// Reverse of the table above; the two always hold the same pairs because Add writes both.
        /// </summary>
        private static readonly Dictionary<Type, uint> _payloadTypesByType = new();

        /// <summary>
        /// Runs once, before the first use of either lookup. Add uses Dictionary.Add, so a repeated
        /// number (for instance a social value equal to a common one) or a repeated class throws
        /// here. That failure then surfaces as a TypeInitializationException on every later use of
        /// this class.
        /// </summary>
        static ProtoMessageTypes()
        {
            Add<ProtoErrorRes>((uint)ProtoPayloadType.PROTO_ERROR_RES);
            Add<ProtoHeartbeatEvent>((uint)ProtoPayloadType.PROTO_HEARTBEAT_EVENT);
            Add<ProtoSLAuthTokenReq>((uint)ProtoSocialPayloadType.PROTO_SL_AUTH_TOKEN_REQ);
            Add<ProtoSLAuthTokenRes>((uint)ProtoSocialPayloadType.PROTO_SL_AUTH_TOKEN_RES);
            Add<ProtoSLProfileReq>((uint)ProtoSocialPayloadType.PROTO_SL_PROFILE_REQ);
            Add<ProtoSLProfileRes>((uint)ProtoSocialPayloadType.PROTO_SL_PROFILE_RES);
            Add<ProtoSLAlgoAccessListReq>((uint)ProtoSocialPayloadType.PROTO_SL_ALGO_ACCESS_LIST_REQ);
            Add<ProtoSLAlgoAccessListRes>((uint)ProtoSocialPayloadType.PROTO_SL_ALGO_ACCESS_LIST_RES);
            Add<ProtoSLAlgoSearchReq>((uint)ProtoSocialPayloadType.PROTO_SL_ALGO_SEARCH_REQ);
            Add<ProtoSLAlgoSearchRes>((uint)ProtoSocialPayloadType.PROTO_SL_ALGO_SEARCH_RES);
            Add<ProtoSLAlgoDataReq>((uint)ProtoSocialPayloadType.PROTO_SL_ALGO_DATA_REQ);
            Add<ProtoSLAlgoDataRes>((uint)ProtoSocialPayloadType.PROTO_SL_ALGO_DATA_RES);
            Add<ProtoSLAlgoAccessChangeEvent>((uint)ProtoSocialPayloadType.PROTO_SL_ALGO_ACCESS_CHANGE_EVENT);
            Add<ProtoSLAlgoHasChangesEvent>((uint)ProtoSocialPayloadType.PROTO_SL_ALGO_HAS_CHANGES_EVENT);
            Add<ProtoSymbolsListReq>((uint)ProtoPayloadType.PROTO_SYMBOLS_LIST_REQ);
            Add<ProtoSymbolsListRes>((uint)ProtoPayloadType.PROTO_SYMBOLS_LIST_RES);
            Add<ProtoSubscribeSpotsReq>((uint)ProtoPayloadType.PROTO_SUBSCRIBE_SPOTS_REQ);
            Add<ProtoSubscribeSpotsRes>((uint)ProtoPayloadType.PROTO_SUBSCRIBE_SPOTS_RES);
            Add<ProtoSpotEvent>((uint)ProtoPayloadType.PROTO_SPOT_EVENT);
            Add<ProtoGetTrendbarsReq>((uint)ProtoPayloadType.PROTO_GET_TRENDBARS_REQ);
            Add<ProtoGetTrendbarsRes>((uint)ProtoPayloadType.PROTO_GET_TRENDBARS_RES);
            Add<ProtoTraderAuthReq>((uint)ProtoPayloadType.PROTO_TRADER_AUTH_REQ);
            Add<ProtoTraderAuthRes>((uint)ProtoPayloadType.PROTO_TRADER_AUTH_RES);
            // Written with its full namespace because Core.Protobuf.Server.Common is not among the
            // imported namespaces.
            Add<Core.Protobuf.Server.Common.ProtoTraderAuthTokenErrorRes>((uint)ProtoPayloadType.PROTO_TRADER_AUTH_TOKEN_ERROR_RES);
            Add<ProtoOrderListReq>((uint)ProtoPayloadType.PROTO_ORDER_LIST_REQ);
            Add<ProtoOrderListRes>((uint)ProtoPayloadType.PROTO_ORDER_LIST_RES);
            Add<ProtoAmendOrderReq>((uint)ProtoPayloadType.PROTO_AMEND_ORDER_REQ);
            Add<ProtoAmendOrderRes>((uint)ProtoPayloadType.PROTO_AMEND_ORDER_RES);
            Add<ProtoExecutionEvent>((uint)ProtoPayloadType.PROTO_EXECUTION_EVENT);
            Add<ProtoMarketDepthReq>((uint)ProtoPayloadType.PROTO_MARKET_DEPTH_REQ);
            Add<ProtoMarketDepthRes>((uint)ProtoPayloadType.PROTO_MARKET_DEPTH_RES);
            Add<ProtoSLTraderAccountListReq>((uint)ProtoSocialPayloadType.PROTO_SL_TRADER_ACCOUNT_LIST_REQ);
            Add<ProtoSLTraderAccountListRes>((uint)ProtoSocialPayloadType.PROTO_SL_TRADER_ACCOUNT_LIST_RES);
            Add<ProtoSLTraderAccountListChangedEvent>((uint)ProtoSocialPayloadType.PROTO_SL_TRADER_ACCOUNT_LIST_CHANGED_EVENT);
            Add<ProtoServerTimeReq>((uint)ProtoPayloadType.PROTO_SERVER_TIME_REQ);
            Add<ProtoServerTimeRes>((uint)ProtoPayloadType.PROTO_SERVER_TIME_RES);
            Add<ProtoEconomicCalendarReq>((uint)ProtoPayloadType.PROTO_ECONOMIC_CALENDAR_REQ);
            Add<ProtoEconomicCalendarRes>((uint)ProtoPayloadType.PROTO_ECONOMIC_CALENDAR_RES);
            Add<ProtoSLAttributeReq>((uint)ProtoSocialPayloadType.PROTO_SL_ATTRIBUTE_REQ);
            Add<ProtoSLAttributeRes>((uint)ProtoSocialPayloadType.PROTO_SL_ATTRIBUTE_RES);
            Add<ProtoSLAgreementsReq>((uint)ProtoSocialPayloadType.PROTO_SL_AGREEMENTS_REQ);
            Add<ProtoSLAgreementsRes>((uint)ProtoSocialPayloadType.PROTO_SL_AGREEMENTS_RES);
            Add<ProtoSLConfirmAgreementReq>((uint)ProtoSocialPayloadType.PROTO_SL_CONFIRM_AGREEMENT_REQ);
            Add<ProtoSLConfirmAgreementRes>((uint)ProtoSocialPayloadType.PROTO_SL_CONFIRM_AGREEMENT_RES);
        }

        /// <summary>
        /// For a number not in the table this returns false and sets type to null, leaving the
        /// caller to decide what to do.
        /// </summary>
        public static bool TryGetType(uint payloadType, out Type type)
        {
            return _typesByPayloadType.TryGetValue(payloadType, out type);
        }

        /// <summary>
        /// Looks up the exact runtime type, so a subclass of a registered class is not found and
        /// throws an ArgumentException naming it. For example,
        /// GetPayloadType(typeof(ProtoSpotEvent)) gives the number of PROTO_SPOT_EVENT.
        /// </summary>
        public static uint GetPayloadType(Type type)
        {
            return _payloadTypesByType.TryGetValue(type, out var payloadType)
                ? payloadType
                : throw new ArgumentException($"{type.Name} has no payload type", nameof(type));
        }

        /// <summary>
        /// Registers one pair in both directions; T only supplies typeof(T).
        /// </summary>
        private static void Add<T>(uint payloadType)
        {
            _typesByPayloadType.Add(payloadType, typeof(T));
            _payloadTypesByType.Add(typeof(T), payloadType);
        }
    }
}
