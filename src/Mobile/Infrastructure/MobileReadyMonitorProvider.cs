/*
 * Supplies the three injected objects, the trading account info repository, the server
 * communicator and the server date-time repository, as the set of ready-status providers to
 * monitor.
 */
using Core.Container;
using Mobile.Domain.Account;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Connection;
using Mobile.Domain.Time;
using System.Collections.Generic;

namespace Mobile.Infrastructure
{
    /// <summary>
    /// The Export attribute registers this class under IReadyMonitorProvider with
    /// InstanceKind.Single.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IReadyMonitorProvider))]
    public class MobileReadyMonitorProvider : IReadyMonitorProvider
    {
        private readonly IServerCommunicator _serverCommunicator;
        private readonly IServerDateTimeRepository _serverDateTimeRepository;
        private readonly ITradingAccountInfoRepository _tradingAccountInfoRepository;

        public MobileReadyMonitorProvider(
            ITradingAccountInfoRepository tradingAccountInfoRepository,
            IServerCommunicator serverCommunicator,
            IServerDateTimeRepository serverDateTimeRepository)
        {
            _tradingAccountInfoRepository = tradingAccountInfoRepository;
            _serverCommunicator           = serverCommunicator;
            _serverDateTimeRepository     = serverDateTimeRepository;
        }

        /// <summary>
        /// An iterator that yields the three fields in fixed order; it runs only when enumerated
        /// and starts over on each enumeration. Each field's type already converts to
        /// IReadyStatusProvider, so no wrapping is needed.
        /// </summary>
        public IEnumerable<IReadyStatusProvider> GetReadyMonitors()
        {
            yield return _tradingAccountInfoRepository;
            yield return _serverCommunicator;
            yield return _serverDateTimeRepository;
        }
    }
}
