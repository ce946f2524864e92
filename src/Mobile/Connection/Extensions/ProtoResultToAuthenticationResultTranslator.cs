/*
 * Maps server authentication error responses onto domain error enums. String error codes go
 * through one table and ProtoResultCode values through a legacy table. Unknown is passed as the
 * fallback for codes found in neither table. Both tables are static and are only read after type
 * initialization.
 */
using System.Collections.Generic;
using Core.Protobuf.Common;
using Core.Protobuf.Server.Common;
using Core.Tools.Extensions;
using Mobile.Domain.Connection;

namespace Mobile.Connection.Extensions
{
    public static class ProtoResultToAuthenticationResultTranslator
    {
        /// <summary>
        /// Several distinct server codes collapse onto Unauthorized. Keys are matched exactly, so a
        /// code in different casing falls back to Unknown.
        /// </summary>
        private static readonly Dictionary<string, AuthenticationError> _protoToDomainDictionary =
            new Dictionary<string, AuthenticationError>
            {
                { "RET_TOKEN_EXPIRED", AuthenticationError.AuthenticationTokenExpired },
                { "RET_TOKEN_REVOKED", AuthenticationError.Unauthorized },
                { "RET_INVALID_DATA", AuthenticationError.Unauthorized },
                { "INVALID_REQUEST", AuthenticationError.Unauthorized },
                { "CANT_ROUTE_REQUEST", AuthenticationError.ServerUnavailable },
                {
                    "RET_ACCOUNT_DISABLED", AuthenticationError.NotAuthrorizedToUseMobileApp
                },
                { "ALREADY_LOGGED_IN", AuthenticationError.AlreadyLoggedIn }
            };

        /// <summary>
        /// RetAccessDenied, RetLoginOrPasswordInvalid and RetUnsupportedOperation are listed but
        /// map to Unknown, the same result as an unlisted code.
        /// </summary>
        private static readonly Dictionary<ProtoResultCode, LegacyAuthenticationError>
            _legacyProtoToDomainDictionary =
                new Dictionary<ProtoResultCode, LegacyAuthenticationError>
                {
                    { ProtoResultCode.RetTraderFlagInvalid, LegacyAuthenticationError.NotAuthrorizedToUseMobileApp },
                    { ProtoResultCode.RetAccessDenied, LegacyAuthenticationError.Unknown },
                    { ProtoResultCode.RetTicketExpired, LegacyAuthenticationError.TicketExpired },
                    { ProtoResultCode.RetLoginOrPasswordInvalid, LegacyAuthenticationError.Unknown },
                    { ProtoResultCode.RetUnsupportedOperation, LegacyAuthenticationError.Unknown },
                    {  ProtoResultCode.RetLoginRequired, LegacyAuthenticationError.Unauthorized },
                };

        public static AuthenticationError ToAuthenticationResult(this IErrorResponse errorResponse)
        {
            return _protoToDomainDictionary.GetItemOrDefault(errorResponse.ErrorCode, AuthenticationError.Unknown);
        }

        public static LegacyAuthenticationError ToLegacyAuthenticationResult(
            this IProtoTraderAuthErrorResponse errorResponse)
        {
            // On a token error response, RetTicketExpired means the authentication token expired;
            // the same code on any other response type reaches the table and becomes
            // TicketExpired.
            if (errorResponse is ProtoTraderAuthTokenErrorRes { ErrorCode: ProtoResultCode.RetTicketExpired })
                return LegacyAuthenticationError.AuthenticationTokenExpired;
            return _legacyProtoToDomainDictionary.GetItemOrDefault(errorResponse.ErrorCode, LegacyAuthenticationError.Unknown);
        }
    }
}
