/*
 * Receives install attribution data from Branch and from Firebase dynamic links and turns a
 * referring trader id and plant id into stored referral parameters. Each source uses its own keys,
 * and both paths converge in ParseParameters. That method checks the pair and posts the write to
 * the main thread dispatcher. The storage is lazy, so it is resolved only once a valid pair
 * arrives.
 */
using System;
using System.Collections.Generic;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Cancellation;
using Core.Tools.Extensions;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.Dispatcher;
using JetBrains.Annotations;
using Mobile.Infrastructure.Conversion;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    [Export(InstanceKind.Single, typeof(IBranchParametersListener), typeof(IFirebaseDynamicLinkParametersListener))]
    public class ReferralInstallParametersListener : IBranchParametersListener, IFirebaseDynamicLinkParametersListener
    {
        private const string FirebaseTraderIdParameterKey = "referralId";
        private const string FirebasePlantIdParameterKey = "referralPlantId";
        private const string TraderIdParameterName = "af_sub4";
        private const string PlantIdParameterName = "af_sub3";

        private static readonly ILogger _logger = LoggerFactory.GetClassLogger("ReferralInstallParametersListener");

        private readonly Lazy<IThirdPartyIBParametersStorage> _ibParametersStorage;
        private readonly IMainThreadDispatcher _mainThreadDispatcher;

        public ReferralInstallParametersListener([NotNull] IMainThreadDispatcher mainThreadDispatcher, [NotNull] Lazy<IThirdPartyIBParametersStorage> ibParametersStorage)
        {
            _mainThreadDispatcher = mainThreadDispatcher;
            _ibParametersStorage = ibParametersStorage;
        }

        public void OnBranchParametersReceived(IDictionary<string, object> data)
        {
            // Branch data is expected on the UI thread, and this assertion checks that.
            ThreadAssert.IsUI();
            object? traderIdParameter = data.GetItemOrDefault(TraderIdParameterName);
            object? plantIdParameter = data.GetItemOrDefault(PlantIdParameterName);
            _logger.Info($"Received Branch parameters: traderId = {traderIdParameter}, plantId = {plantIdParameter}");

            // Values may be any object. ToString turns a numeric trader id such as 12345 into
            // "12345", so the same parsing applies to both sources.
            ParseParameters(traderIdParameter?.ToString(), plantIdParameter?.ToString());
        }

        public void OnFirebaseDynamicLinkParametersReceived(IDictionary<string, string> data)
        {
            string? traderId = data.GetItemOrDefault(FirebaseTraderIdParameterKey);
            string? plantId = data.GetItemOrDefault(FirebasePlantIdParameterKey);
            _logger.Info("Received Firebase dynamic link parameters: traderId = " + traderId + ", plantId = " + plantId);

            ParseParameters(traderId, plantId);
        }

        private void ParseParameters(string? traderIdString, string? plantId)
        {
            // Both values are required, and the trader id must parse as a long. Input like "abc",
            // or a missing plant id, drops the data after only the log above. An empty plant id
            // still passes this check.
            if (traderIdString == null || !long.TryParse(traderIdString, out long traderId) || plantId == null)
            {
                return;
            }

            // The write runs through the dispatcher at render priority and cannot be cancelled.
            _mainThreadDispatcher.ExecuteAsync(
                () => _ibParametersStorage.Value.SetParameters(traderId, plantId),
                $"{nameof(ReferralInstallParametersListener)}.{nameof(ParseParameters)}", DispatcherPriority.Render,
                PublicCancellationToken.None);
        }
    }
}
