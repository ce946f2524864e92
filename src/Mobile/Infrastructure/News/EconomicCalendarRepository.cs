/*
 * Fetches economic calendar events for an asset pair and time interval from the trading server.
 * When useCache is set, a call first looks under a lock for an earlier answer with the same pair
 * and interval and returns it. Otherwise it sends a request and turns the promise's completion
 * into a task, which the caller's token can stop waiting for. A failed answer yields a result with
 * null events and is not cached. A successful one is converted to event infos with UTC times and
 * replaces any earlier entry for the same key, including after a forced refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Container;
using Core.Protobuf.Server;
using Core.Tools.Cancellation;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Connection;
using Mobile.Domain.EconomicCalendar;
using Mobile.Domain.EconomicCalendar.Repositories;
using Mobile.Domain.EconomicCalendar.TimeFilter;
using Mobile.Domain.Promises;

namespace Mobile.Infrastructure.News
{
    /// <summary>
    /// Asks the trading server's economic calendar, keeping each answer for asking again.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IEconomicCalendarRepository))]
    public sealed class EconomicCalendarRepository : ReadyStatusWrapper, IEconomicCalendarRepository
    {
        private readonly IServerCommunicator _serverCommunicator;
        /// <summary>
        /// Keyed by base asset, quote asset and interval, so a different interval for the same pair
        /// is a separate entry; the dictionary is also its own lock object.
        /// </summary>
        private readonly Dictionary<(string, string, DateTimeInterval), EconomicCalendarResult> _cache = new();

        public EconomicCalendarRepository(IServerCommunicator serverCommunicator)
            : base(serverCommunicator)
        {
            _serverCommunicator = serverCommunicator;
        }

        public async Task<EconomicCalendarResult> GetAsync(string baseAsset, string quoteAsset, DateTimeInterval interval, bool useCache,
            IPublicCancellationToken cancellationToken)
        {
            var key = (baseAsset, quoteAsset, interval);

            lock (_cache)
            {
                if (useCache && _cache.TryGetValue(key, out var cached))
                {
                    return cached;
                }
            }

            var completion = new TaskCompletionSource<Domain.Connection.Promises.PromiseResultWithResponse>();
            // Interval bounds are read as UTC and sent as Unix milliseconds; for example,
            // 1970-01-01 00:00:01 UTC is sent as 1000.
            _serverCommunicator.SendRequest(new ProtoEconomicCalendarReq
            {
                BaseAsset = baseAsset,
                QuoteAsset = quoteAsset,
                FromTimestamp = new DateTimeOffset(interval.StartUtc, TimeSpan.Zero).ToUnixTimeMilliseconds(),
                ToTimestamp = new DateTimeOffset(interval.EndUtc, TimeSpan.Zero).ToUnixTimeMilliseconds()
            }).OnCompleted(completion.SetResult);
            // Cancelling the token ends only this wait; the request already sent is not withdrawn,
            // and its later answer is neither read nor cached.
            var answer = await completion.Task.WaitAsync(cancellationToken.SystemThreadingToken);

            if (!answer.Succeed)
            {
                return new EconomicCalendarResult(null);
            }

            var result = new EconomicCalendarResult(((ProtoEconomicCalendarRes)answer.Response).Events
                .Select(news => (IEconomicEventInfo)new EconomicEventInfo(news.Name,
                    DateTimeOffset.FromUnixTimeMilliseconds(news.Timestamp).UtcDateTime, news.Volatility))
                .ToArray());

            lock (_cache)
            {
                _cache[key] = result;
            }

            return result;
        }
    }
}
