/*
 * Sends trendbar requests for a symbol and time frame to the trading server. For each symbol it
 * counts how many requests have gone past the configured time-out without an answer. Each request
 * gets its own main-thread timer: the first tick marks that request as hanging and raises the
 * symbol's count, and completion disposes the timer and, if the request was hanging, lowers the
 * count again. Both changes raise StatusChanged with the symbol id, so listeners can re-read
 * HasHangingRequests.
 */
using System;
using System.Collections.Generic;
using Core.Container;
using Core.Protobuf.Server;
using Core.Tools.Timers.Timer;
using Core.Tools.Timers.PowerConsumingTimer;
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Chart;
using Mobile.Domain.Connection;
using Mobile.Domain.Connection.Promises;
using Mobile.Domain.Promises;
using Mobile.Domain.TrendBars;

namespace Mobile.Infrastructure.Chart
{
    /// <summary>
    /// Sends the charts' trendbar requests to the trading server. A request still unanswered after
    /// the time-out of the settings is hanging until its answer comes; each change of a symbol's
    /// hanging state raises StatusChanged. Ready while the trading server is.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IHangingTrendbarRequestsInfoProvider), typeof(ITrendbarRepository))]
    public sealed class TrendbarRepository : ReadyStatusWrapper, IHangingTrendbarRequestsInfoProvider, ITrendbarRepository
    {
        private readonly IServerCommunicator _serverCommunicator;
        private readonly IPowerConsumingMainThreadTimerFactory _timerFactory;
        private readonly TimeSpan _hangingTimeout;
        /// <summary>
        /// Holds the number of hanging requests for each symbol id. Entries are never removed, so a
        /// symbol whose requests have all finished stays in the dictionary with 0.
        /// </summary>
        private readonly Dictionary<long, int> _hangingRequestCounts = new();

        public TrendbarRepository(IServerCommunicator serverCommunicator, IPowerConsumingMainThreadTimerFactory timerFactory,
            ApplicationSettings settings)
            : base(serverCommunicator)
        {
            _serverCommunicator = serverCommunicator;
            _timerFactory = timerFactory;
            _hangingTimeout = settings.TrendbarRequestTimeout;
        }

        public event Action<long> StatusChanged;

        public bool HasHangingRequests(long symbolId)
        {
            // A symbol with no entry reads as 0, which means no hanging requests.
            return _hangingRequestCounts.GetValueOrDefault(symbolId) > 0;
        }

        public IPromise<PromiseResultWithResponse> RequestTrendbars(long symbolId, TimeFrame timeFrame)
        {
            // The TimeFrame is sent as its enum number in Period.
            var request = _serverCommunicator.SendRequest(new ProtoGetTrendbarsReq { SymbolId = symbolId, Period = (int)timeFrame });
            var isHanging = false;
            // The timer is periodic, but the tick handler disposes it on its first tick. It is
            // started only after the request is sent, so the time-out counts from sending.
            var timer = _timerFactory.Create(ScheduleMode.Periodic);
            timer.Interval = _hangingTimeout;
            timer.Tick += () =>
            {
                timer.Dispose();
                // isHanging is a captured local shared by both closures. It records that this
                // request added to the count, so only such a request subtracts.
                isHanging = true;
                ChangeHangingCount(symbolId, 1);
            };
            timer.Start();

            request.OnCompleted(_ =>
            {
                timer.Dispose();

                // For example, with a 10 s time-out, an answer at 4 s disposes the timer and
                // leaves the count alone. An answer at 15 s finds isHanging set and takes the
                // count from 1 back to 0.
                if (isHanging)
                {
                    ChangeHangingCount(symbolId, -1);
                }
            });
            return request;
        }

        private void ChangeHangingCount(long symbolId, int change)
        {
            // Writes back the adjusted count and notifies listeners for increments and decrements
            // alike.
            _hangingRequestCounts[symbolId] = _hangingRequestCounts.GetValueOrDefault(symbolId) + change;
            StatusChanged?.Invoke(symbolId);
        }
    }
}
