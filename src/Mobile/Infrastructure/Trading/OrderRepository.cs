/*
 * Keeps the current account's pending orders in a dictionary keyed by order id. It rebuilds that
 * dictionary whenever the connection's readiness or the current account changes. Authorize clears
 * the orders, waits for the symbol repository, authorizes the trader, and then loads the order
 * list. Each listed order goes through OnOrderReported, the same path that server execution events
 * take. OnOrderReported creates an Order the first time it sees an id, updates it, and raises
 * OrderChanged. IsReady turns true only after the list has loaded for the account that was current
 * when it was requested.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Container;
using Core.Protobuf.Server;
using Core.Protobuf.Server.Common;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Application.Instrumentation.Performance.Trackers;
using Core.Tools.Threading;
using Mobile.Connection.Extensions;
using Mobile.Domain.Account;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Connection;
using Mobile.Domain.Connection.Promises;
using Mobile.Domain.Extensions;
using Mobile.Domain.Promises;
using Mobile.Domain.Symbols;
using Mobile.Domain.Trading.Orders;

namespace Mobile.Infrastructure.Trading
{
    /// <summary>
    /// The trading session of the current account: once the trading server and the account are
    /// there, it authorizes the account with its token and reads its orders, then follows the
    /// execution events. Created on the main thread.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IOrderRepository), typeof(ITradingAccountInfoRepository))]
    public sealed class OrderRepository : ReadyStatusProviderBase, IOrderRepository, ITradingAccountInfoRepository, IDisposable
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(OrderRepository));

        private readonly IServerCommunicator _serverCommunicator;
        private readonly ICurrentTraderAccountProvider _currentTraderAccountProvider;
        private readonly ISymbolRepository _symbolRepository;
        private readonly IServerAuthTimeMeasurementTracker _authTimeMeasurementTracker;
        /// <summary>
        /// Only Authorize removes entries, and it removes all of them. Execution events only add or
        /// update entries.
        /// </summary>
        private readonly Dictionary<long, Order> _orders = new();
        /// <summary>
        /// Execution events are applied as soon as they arrive, even while Authorize is still
        /// awaiting. An order added by an event can then be updated again from the order list.
        /// </summary>
        private readonly IDisposable _executionSubscription;

        public OrderRepository(IServerCommunicator serverCommunicator, ICurrentTraderAccountProvider currentTraderAccountProvider,
            ISymbolRepository symbolRepository, IServerAuthTimeMeasurementTracker authTimeMeasurementTracker)
            : base(ThreadKind.Main)
        {
            _serverCommunicator = serverCommunicator;
            _currentTraderAccountProvider = currentTraderAccountProvider;
            _symbolRepository = symbolRepository;
            _authTimeMeasurementTracker = authTimeMeasurementTracker;
            _executionSubscription = serverCommunicator.RegisterCallback<ProtoExecutionEvent>((execution, _) => OnOrderReported(execution.Order));
            // A connection change and an account change both restart authorization from scratch.
            // Dispose must unsubscribe the same method group from both events.
            _serverCommunicator.IsReadyChanged += Authorize;
            _currentTraderAccountProvider.CurrentTraderAccountChanged += Authorize;
        }

        /// <summary>
        /// This is the dictionary's live value collection, so callers see later additions and the
        /// Clear in Authorize. Enumerating it while an order is being added throws.
        /// </summary>
        public IReadOnlyCollection<IOrder> Orders => _orders.Values;

        /// <summary>
        /// Raised after every Update, for new and existing orders alike. It is not raised when
        /// Authorize clears the dictionary.
        /// </summary>
        public event Action<IOrder> OrderChanged;

        public void Dispose()
        {
            _executionSubscription.Dispose();
            _serverCommunicator.IsReadyChanged -= Authorize;
            _currentTraderAccountProvider.CurrentTraderAccountChanged -= Authorize;
        }

        /// <summary>
        /// A newer call does not cancel an older call that is still awaiting. Only the account
        /// comparison before the orders are stored keeps a stale call from filling the dictionary.
        /// </summary>
        private async void Authorize()
        {
            // Readiness drops and the orders are cleared before any check. Losing either the
            // connection or the account therefore always leaves an empty, not-ready repository.
            IsReady = false;
            _orders.Clear();
            var account = _currentTraderAccountProvider.CurrentTraderAccount;

            if (account == null || !_serverCommunicator.IsReady)
            {
                return;
            }

            _authTimeMeasurementTracker.MarkAuthStarted();
            // The trader request is sent only after ReadyAsync completes. As a result, the symbol
            // lookups that OnOrderReported makes for the listed orders run after the symbol
            // repository reports ready.
            await _symbolRepository.ReadyAsync();
            _authTimeMeasurementTracker.MarkAuthRequestSent();
            // Login and token come from the account read before the awaits. An account change
            // during the wait does not alter this request.
            var authorization = await ToTask(_serverCommunicator.SendRequest(new ProtoTraderAuthReq { TraderLogin = account.TraderLogin, Token = account.Token }));

            // A refusal leaves IsReady false, and nothing here retries. The log shows the
            // converted auth error, or "no answer" when the response is missing or of another
            // type.
            if (!authorization.Succeed)
            {
                _logger.Info("Account {0} was not authorized: {1}", account.TraderLogin,
                    (authorization.Response as IProtoTraderAuthErrorResponse)?.ToLegacyAuthenticationResult().ToString() ?? "no answer");
                return;
            }

            _authTimeMeasurementTracker.MarkAuthenticated();
            // The order list is requested only after a successful authorization, using the same
            // login.
            var orders = await ToTask(_serverCommunicator.SendRequest(new ProtoOrderListReq { TraderLogin = account.TraderLogin }));

            // A reference comparison drops the result if the current account changed during the
            // awaits. A failed list request also leaves IsReady false.
            if (orders.Succeed && account == _currentTraderAccountProvider.CurrentTraderAccount)
            {
                ((ProtoOrderListRes)orders.Response).Orders.ForEach(OnOrderReported);
                IsReady = true;
            }
        }

        /// <summary>
        /// An unknown id gets a new Order whose symbol is read synchronously from the lookup's
        /// Result. A null Result leaves the symbol null. Later reports for the same id keep that
        /// first symbol and only refresh the other fields.
        /// </summary>
        private void OnOrderReported(ProtoOrder protoOrder)
        {
            if (!_orders.TryGetValue(protoOrder.OrderId, out var order))
            {
                var symbol = _symbolRepository.GetSymbolModelByName(protoOrder.SymbolName).Result?.SymbolModel;
                order = _orders[protoOrder.OrderId] = new Order(protoOrder.OrderId, symbol);
            }

            order.Update(protoOrder);
            OrderChanged?.Invoke(order);
        }

        /// <summary>
        /// Adapts a callback promise to an awaitable Task. The task completes only when the promise
        /// calls back. Because only SetResult is used, the task never ends faulted or cancelled.
        /// </summary>
        private static Task<PromiseResultWithResponse> ToTask(IPromise<PromiseResultWithResponse> promise)
        {
            var completion = new TaskCompletionSource<PromiseResultWithResponse>();
            promise.OnCompleted(completion.SetResult);
            return completion.Task;
        }
    }
}
