// Stand-in for the broker's two servers, the account/social server (cID) and the trading server:
// TLS listeners on 127.0.0.1 that speak the app's framed protocol and answer from the seed data,
// which a test may change before it pushes an event. Plugin icons come from IconHttpServer.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using Core.Protobuf.Common;
using Core.Protobuf.Server;
using Core.Protobuf.Social;
using Mobile.Connection.Connection;
using Mobile.Connection.Connection.Protocol;

namespace Stubs;

public enum ServerKind
{
    CId,
    Trading
}

public sealed class StandInServer : IDisposable
{
    public const string ServerName = "stand-in.test";

    private readonly SeedData _seed;
    private readonly Dictionary<ServerKind, TcpListener> _listeners = new();
    private readonly ConcurrentDictionary<Session, byte> _sessions = new();
    private readonly ConcurrentDictionary<Type, ConcurrentQueue<Action>> _heldBackAnswers = new();
    private readonly CancellationTokenSource _stop = new();

    public StandInServer(string seedFile = null)
    {
        _seed = SeedData.Load(seedFile ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        Icons = new IconHttpServer(_seed);

        foreach (var kind in Enum.GetValues<ServerKind>())
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _listeners.Add(kind, listener);
            _ = AcceptLoopAsync(kind, listener);
        }
    }

    public SeedData Seed => _seed;

    public IconHttpServer Icons { get; }

    /// <summary>
    /// The order amendments received, in order.
    /// </summary>
    public ConcurrentQueue<ProtoAmendOrderReq> AmendRequests { get; } = new();

    /// <summary>
    /// The symbols whose market depth was asked for, in order.
    /// </summary>
    public ConcurrentQueue<long> MarketDepthRequests { get; } = new();

    /// <summary>
    /// The server reached by IP address, with its certificate's thumbprint, as the settings give it.
    /// </summary>
    public ConnectionEndPoint EndPoint(ServerKind kind)
    {
        return new ConnectionEndPoint(null, IPAddress.Loopback.ToString(), ((IPEndPoint)_listeners[kind].LocalEndpoint).Port,
            TestCertificateAuthority.Instance.ServerCertificate.Thumbprint);
    }

    /// <summary>
    /// Sends the event to every client connected to that server.
    /// </summary>
    public void Push(ServerKind kind, object message)
    {
        foreach (var session in _sessions.Keys.Where(session => session.Kind == kind))
        {
            session.Send(message, null);
        }
    }

    /// <summary>
    /// The partner attributions received: nickname and link.
    /// </summary>
    public ConcurrentQueue<(string Nickname, string Link)> Attributions { get; } = new();

    private DateTime ServerNow => DateTime.UtcNow.AddMinutes(_seed.ServerTimeOffsetMinutes);

    /// <summary>
    /// Sends the user's current account list as a change event.
    /// </summary>
    public void PushAccountList(SeedUser user)
    {
        var changed = new ProtoSLTraderAccountListChangedEvent();
        changed.Accounts.AddRange(ToProto(user.Accounts));
        Push(ServerKind.CId, changed);
    }

    /// <summary>
    /// Requests of that type are answered only when released.
    /// </summary>
    public void HoldBack<TRequest>()
    {
        _heldBackAnswers[typeof(TRequest)] = new ConcurrentQueue<Action>();
    }

    /// <summary>
    /// Answers the held requests of that type and answers the later ones at once.
    /// </summary>
    public void Release<TRequest>()
    {
        if (_heldBackAnswers.TryRemove(typeof(TRequest), out var held))
        {
            foreach (var answer in held)
            {
                answer();
            }
        }
    }

    public void Dispose()
    {
        _stop.Cancel();

        foreach (var listener in _listeners.Values)
        {
            listener.Stop();
        }

        foreach (var session in _sessions.Keys)
        {
            session.Dispose();
        }

        Icons.Dispose();
    }

    private async Task AcceptLoopAsync(ServerKind kind, TcpListener listener)
    {
        try
        {
            while (!_stop.IsCancellationRequested)
            {
                var client = await listener.AcceptTcpClientAsync(_stop.Token);
                _ = ServeAsync(new Session(kind, client));
            }
        }
        catch (Exception) when (_stop.IsCancellationRequested)
        {
        }
    }

    private async Task ServeAsync(Session session)
    {
        _sessions[session] = 0;

        try
        {
            await session.Stream.AuthenticateAsServerAsync(TestCertificateAuthority.Instance.ServerCertificate);

            while (await session.ReadFrameAsync(_stop.Token) is { } frame)
            {
                var (request, clientMsgId, _) = ProtoFrames.Decode(frame);

                if (request == null)
                {
                    continue;
                }

                void SendAnswer() => session.Send(Answer(session, request), clientMsgId);

                if (_heldBackAnswers.TryGetValue(request.GetType(), out var held))
                {
                    held.Enqueue(SendAnswer);
                }
                else
                {
                    SendAnswer();
                }
            }
        }
        catch (Exception) when (_stop.IsCancellationRequested || session.IsClosed)
        {
        }
        catch (IOException)
        {
        }
        catch (AuthenticationException)
        {
        }
        finally
        {
            _sessions.TryRemove(session, out _);
            session.Dispose();
        }
    }

    private object Answer(Session session, object request)
    {
        switch (request)
        {
            case ProtoSLAuthTokenReq authentication:
                var user = _seed.Users.FirstOrDefault(seedUser => seedUser.Token == authentication.Token);

                if (user == null)
                {
                    return Error("RET_INVALID_DATA");
                }

                if (user.TokenState != TokenState.Valid)
                {
                    return Error(user.TokenState == TokenState.Expired ? "RET_TOKEN_EXPIRED" : "RET_TOKEN_REVOKED");
                }

                session.User = user;
                return new ProtoSLAuthTokenRes();

            case ProtoSLProfileReq:
                return session.User == null
                    ? Error("INVALID_REQUEST")
                    : new ProtoSLProfileRes { UserId = session.User.UserId, Nickname = session.User.Nickname };

            case ProtoSLAlgoAccessListReq when session.User != null:
                var accessList = new ProtoSLAlgoAccessListRes();
                accessList.Access.AddRange(session.User.Plugins.Select(plugin => new ProtoSLAlgoAccess
                {
                    AlgorithmId = plugin.AlgorithmId,
                    AlgorithmType = plugin.AlgorithmType
                }));
                return accessList;

            case ProtoSLAlgoSearchReq search when session.User != null:
                var found = new ProtoSLAlgoSearchRes();
                found.AlgoInfo.AddRange(session.User.Plugins
                    .Where(plugin => search.AlgorithmId?.Contains(plugin.AlgorithmId) == true)
                    .Select(plugin => new ProtoSLAlgoInfo
                    {
                        AlgoInfo = new ProtoSLAlgoBasicInfo
                        {
                            AlgorithmId = plugin.AlgorithmId,
                            ProductTitle = plugin.Title,
                            PictureUrl = Icons.IconUrl(plugin.AlgorithmId),
                            Description = plugin.Description,
                            HashSum = plugin.HashSum
                        },
                        NickName = plugin.AuthorNickName,
                        UserId = plugin.AuthorUserId
                    }));
                return found;

            case ProtoSLAlgoDataReq data when session.User != null:
                var dataPlugin = session.User.Plugins.FirstOrDefault(plugin => plugin.AlgorithmId == data.AlgorithmId);
                return dataPlugin == null || dataPlugin.NoMetadata
                    ? Error("RET_INVALID_DATA")
                    : new ProtoSLAlgoDataRes { Metadata = data.Metadata ? $"{{\"IsDraft\": {dataPlugin.IsDraft.ToString().ToLowerInvariant()}}}" : null };

            case ProtoSLAgreementsReq when session.User != null:
                var agreements = new ProtoSLAgreementsRes();
                agreements.PendingAgreements.AddRange(session.User.PendingAgreements);
                return agreements;

            case ProtoSLConfirmAgreementReq confirmation when session.User != null:
                if (session.User.RefusesConfirmation)
                {
                    return Error("RET_INVALID_DATA");
                }

                session.User.PendingAgreements.Remove(confirmation.AgreementType);
                return new ProtoSLConfirmAgreementRes();

            case ProtoSLTraderAccountListReq when session.User != null:
                var accounts = new ProtoSLTraderAccountListRes();
                accounts.Accounts.AddRange(ToProto(session.User.Accounts));
                return accounts;

            case ProtoSLAttributeReq attribution:
                Attributions.Enqueue((attribution.Nickname, attribution.Link));
                return new ProtoSLAttributeRes();

            case ProtoServerTimeReq:
                return new ProtoServerTimeRes { Timestamp = new DateTimeOffset(ServerNow).ToUnixTimeMilliseconds() };

            case ProtoEconomicCalendarReq calendar:
                var news = new ProtoEconomicCalendarRes();
                news.Events.AddRange(_seed.EconomicEvents
                    .Where(seedEvent => seedEvent.Asset == calendar.BaseAsset || seedEvent.Asset == calendar.QuoteAsset)
                    .Select(seedEvent => new ProtoEconomicEvent
                    {
                        Name = seedEvent.Name,
                        Timestamp = new DateTimeOffset(ServerNow.AddMinutes(seedEvent.MinutesFromNow)).ToUnixTimeMilliseconds(),
                        Volatility = seedEvent.Volatility
                    })
                    .Where(economicEvent => economicEvent.Timestamp >= calendar.FromTimestamp && economicEvent.Timestamp <= calendar.ToTimestamp));
                return news;

            case ProtoTraderAuthReq authorization:
                session.Account = _seed.Users.SelectMany(user => user.Accounts)
                    .FirstOrDefault(account => account.TraderLogin == authorization.TraderLogin && account.Token == authorization.Token);
                return session.Account == null
                    ? new Core.Protobuf.Server.Common.ProtoTraderAuthTokenErrorRes { ErrorCode = ProtoResultCode.RetTicketExpired }
                    : new ProtoTraderAuthRes();

            case ProtoOrderListReq when session.Account != null:
                var orders = new ProtoOrderListRes();
                orders.Orders.AddRange(session.Account.Orders);
                return orders;

            case ProtoAmendOrderReq amendment when session.Account != null:
                AmendRequests.Enqueue(amendment);
                var order = session.Account.Orders.FirstOrDefault(pending => pending.OrderId == amendment.OrderId);

                if (order == null)
                {
                    return Error("RET_INVALID_DATA");
                }

                order.EntryPrice = amendment.Price;
                order.StopTriggerMethod = amendment.StopTriggerMethod;
                order.Volume = amendment.Volume;
                order.ExpirationTimestamp = amendment.ExpirationTimestamp;
                order.RelativeStopLoss = amendment.RelativeStopLoss;
                order.StopLoss = amendment.RelativeStopLoss.HasValue ? order.StopLoss : null;
                order.StopLossTriggerMethod = amendment.StopLossTriggerMethod;
                order.TrailingStopLoss = amendment.TrailingStopLoss;
                order.GuaranteedStopLoss = amendment.GuaranteedStopLoss;
                order.RelativeTakeProfit = amendment.RelativeTakeProfit;
                order.SlippageInPips = amendment.SlippageInPips;
                session.Send(new ProtoExecutionEvent { Order = order }, null);
                return new ProtoAmendOrderRes();

            case ProtoMarketDepthReq depth:
                MarketDepthRequests.Enqueue(depth.SymbolId);
                return new ProtoMarketDepthRes { SymbolId = depth.SymbolId };

            case ProtoSymbolsListReq:
                var symbols = new ProtoSymbolsListRes();
                symbols.Symbols.AddRange(_seed.Symbols.Select(symbol => new ProtoLightSymbol
                {
                    SymbolId = symbol.Id,
                    SymbolName = symbol.Name,
                    Enabled = symbol.Enabled,
                    Digits = symbol.Digits,
                    PipPosition = symbol.PipPosition,
                    BaseAsset = symbol.BaseAsset,
                    QuoteAsset = symbol.QuoteAsset
                }));
                return symbols;

            // Sends one spot per listed symbol at subscription and no later prices unless a test
            // pushes them, whereas a trading server keeps streaming spots to a subscriber.
            case ProtoSubscribeSpotsReq subscription:
                foreach (var symbol in _seed.Symbols.Where(symbol => subscription.SymbolId?.Contains(symbol.Id) == true))
                {
                    session.Send(new ProtoSpotEvent { SymbolId = symbol.Id, Bid = symbol.Bid, Ask = symbol.Ask }, null);
                }

                return new ProtoSubscribeSpotsRes();

            // Answers with the symbol id only and no bars, whereas a trading server returns the
            // bars for the requested period.
            case ProtoGetTrendbarsReq trendbars:
                return new ProtoGetTrendbarsRes { SymbolId = trendbars.SymbolId };

            default:
                return Error("INVALID_REQUEST");
        }
    }

    private static IEnumerable<ProtoSLTraderAccount> ToProto(IEnumerable<SeedAccount> accounts)
    {
        return accounts.Select(account => new ProtoSLTraderAccount
        {
            TraderLogin = account.TraderLogin,
            PlantId = account.PlantId,
            Environment = account.Environment,
            BrokerName = account.BrokerName,
            ParentAccountId = account.ParentAccountId,
            Token = account.Token,
            AccessRights = account.AccessRights,
            BrokerSuspended = account.BrokerSuspended
        });
    }

    private static ProtoErrorRes Error(string errorCode)
    {
        return new ProtoErrorRes { ErrorCode = errorCode };
    }

    private sealed class Session : IDisposable
    {
        private readonly TcpClient _client;
        private readonly SemaphoreSlim _writeLock = new(1, 1);

        public Session(ServerKind kind, TcpClient client)
        {
            Kind = kind;
            _client = client;
            Stream = new SslStream(client.GetStream());
        }

        public ServerKind Kind { get; }
        public SslStream Stream { get; }
        public SeedUser User { get; set; }
        public SeedAccount Account { get; set; }
        public bool IsClosed { get; private set; }

        public async Task<byte[]> ReadFrameAsync(CancellationToken cancellationToken)
        {
            var length = new byte[ProtoFrames.LengthSize];

            if (!await ReadExactlyAsync(length, cancellationToken))
            {
                return null;
            }

            var frame = new byte[BinaryPrimitives.ReadInt32BigEndian(length)];
            return await ReadExactlyAsync(frame, cancellationToken) ? frame : null;
        }

        public void Send(object message, string clientMsgId)
        {
            var frame = ProtoFrames.Encode(message, clientMsgId);
            _ = WriteAsync(frame);
        }

        public void Dispose()
        {
            IsClosed = true;
            _client.Dispose();
        }

        private async Task<bool> ReadExactlyAsync(byte[] buffer, CancellationToken cancellationToken)
        {
            try
            {
                await Stream.ReadExactlyAsync(buffer, cancellationToken);
                return true;
            }
            catch (EndOfStreamException)
            {
                return false;
            }
        }

        private async Task WriteAsync(byte[] frame)
        {
            await _writeLock.WaitAsync();

            try
            {
                await Stream.WriteAsync(frame);
            }
            catch (Exception) when (IsClosed)
            {
            }
            finally
            {
                _writeLock.Release();
            }
        }
    }
}
