/*
 * Pins down small connection helpers. These are how an endpoint is rendered for logs and as an
 * HTTPS URL, how server error codes map to authentication results, and the HasBitFlag enum check.
 */
using Core.Protobuf.Common;
using Core.Protobuf.Server.Common;
using Mobile.Connection.Connection;
using Mobile.Connection.Extensions;
using Mobile.Domain.Connection;
using Xunit;

namespace Mobile.Tests.Connection;

public class ConnectionTextsTests
{
    [Fact]
    public void EndPointTextsPreferTheHostAndBracketIPv6()
    {
        // Log text prefers the host name and falls back to the IP when the host is null.
        Assert.Equal("[server.test:5035]", new ConnectionEndPoint("server.test", "10.0.0.1", 5035).FormatForLog());
        Assert.Equal("[10.0.0.1:5035]", new ConnectionEndPoint(null, "10.0.0.1", 5035).FormatForLog());
        // An empty host counts as missing, and an IPv6 address is put in brackets in the URL. A
        // host name wins over the IPv6 address.
        Assert.Equal("https://[::1]:443/", new ConnectionEndPoint("", "::1", 443).GetHttpsConnectionUrl());
        Assert.Equal("https://server.test:443/", new ConnectionEndPoint("server.test", "::1", 443).GetHttpsConnectionUrl());
    }

    [Fact]
    public void ErrorCodesTranslateToAuthenticationResults()
    {
        Assert.Equal(AuthenticationError.AuthenticationTokenExpired, new ProtoErrorRes { ErrorCode = "RET_TOKEN_EXPIRED" }.ToAuthenticationResult());
        Assert.Equal(AuthenticationError.Unauthorized, new ProtoErrorRes { ErrorCode = "RET_TOKEN_REVOKED" }.ToAuthenticationResult());
        Assert.Equal(AuthenticationError.ServerUnavailable, new ProtoErrorRes { ErrorCode = "CANT_ROUTE_REQUEST" }.ToAuthenticationResult());
        // Any code not listed maps to Unknown.
        Assert.Equal(AuthenticationError.Unknown, new ProtoErrorRes { ErrorCode = "SOMETHING_ELSE" }.ToAuthenticationResult());

        // The same ticket-expired code maps differently by response type. The token error response
        // gives AuthenticationTokenExpired, while any other auth error response gives
        // TicketExpired.
        Assert.Equal(LegacyAuthenticationError.AuthenticationTokenExpired,
            new ProtoTraderAuthTokenErrorRes { ErrorCode = ProtoResultCode.RetTicketExpired }.ToLegacyAuthenticationResult());
        Assert.Equal(LegacyAuthenticationError.TicketExpired, new OtherAuthError(ProtoResultCode.RetTicketExpired).ToLegacyAuthenticationResult());
        Assert.Equal(LegacyAuthenticationError.Unauthorized, new ProtoTraderAuthTokenErrorRes { ErrorCode = ProtoResultCode.RetLoginRequired }.ToLegacyAuthenticationResult());
    }

    [Fact]
    public void HasBitFlagTestsOneFlagOfSeveral()
    {
        var options = ListPropertyOptions.Sortable | ListPropertyOptions.Filterable;

        Assert.True(options.HasBitFlag(ListPropertyOptions.Filterable));
        // A single flag that lacks the tested one returns false.
        Assert.False(ListPropertyOptions.Sortable.HasBitFlag(ListPropertyOptions.Filterable));
    }

    /// <summary>
    /// A minimal response type that is not ProtoTraderAuthTokenErrorRes, used to reach the other
    /// branch of the legacy mapping.
    /// </summary>
    private sealed record OtherAuthError(ProtoResultCode ErrorCode) : IProtoTraderAuthErrorResponse;
}
