/*
 * Holds the agreements the signed-in user still has to confirm. On each login it fetches the
 * pending list from the account server and becomes ready. Confirming an agreement sends a request
 * and, on success, drops that type from the local list. Sign-out empties the list and clears
 * readiness. The handlers run on whatever thread raises the events, while ready changes are tied
 * to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Container;
using Core.Protobuf.Social;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Cancellation;
using Core.Tools.Threading;
using Mobile.Domain.AgreementConfirmation;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Domain.Connection.Tasks;

namespace Mobile.Infrastructure.AgreementConfirmation
{
    /// <summary>
    /// Reads the pending agreements from the account server at each sign-in; created on the UI
    /// thread, where the sign-in events come.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IAgreementConfirmationRepository))]
    public sealed class AgreementConfirmationRepository : ReadyStatusProviderBase, IAgreementConfirmationRepository, IDisposable
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(AgreementConfirmationRepository));

        private readonly ICIdCommunicator _cIdCommunicator;
        private readonly ICIdMainConnectionStatusProvider _cIdMainConnectionStatusProvider;
        /// <summary>
        /// The list is replaced rather than changed in place, so a collection already returned by
        /// GetAgreementsForConfirmation is not altered afterwards.
        /// </summary>
        private List<AgreementType> _pendingAgreements = new();

        public AgreementConfirmationRepository(ICIdCommunicator cIdCommunicator,
            ICIdMainConnectionStatusProvider cIdMainConnectionStatusProvider)
            : base(ThreadKind.UserInterface)
        {
            _cIdCommunicator = cIdCommunicator;
            _cIdMainConnectionStatusProvider = cIdMainConnectionStatusProvider;
            _cIdMainConnectionStatusProvider.LoggedIn += OnLoggedIn;
            _cIdMainConnectionStatusProvider.SignedOut += OnSignedOut;
        }

        public IReadOnlyCollection<AgreementType> GetAgreementsForConfirmation()
        {
            // Returns the current list object itself. It is empty until the first successful fetch
            // and again after sign-out.
            return _pendingAgreements;
        }

        public async Task ConfirmAgreementAsync(AgreementType agreementType, IPublicCancellationToken cancellationToken)
        {
            var result = await _cIdCommunicator.SendRequestAsTask<ProtoSLConfirmAgreementRes>(
                new ProtoSLConfirmAgreementReq { AgreementType = ToProto(agreementType) }, cancellationToken);

            if (result.Succeed)
            {
                // Removes every entry of that type, so duplicates sent by the server all go at
                // once. A type that is not in the list leaves it unchanged.
                _pendingAgreements = _pendingAgreements.Where(pending => pending != agreementType).ToList();
            }
            else
            {
                // A refused confirmation is only logged. The agreement stays pending, and the
                // returned task gives the caller no sign of the failure.
                _logger.Info("Confirming {0} failed", agreementType);
            }
        }

        public void Dispose()
        {
            _cIdMainConnectionStatusProvider.LoggedIn -= OnLoggedIn;
            _cIdMainConnectionStatusProvider.SignedOut -= OnSignedOut;
        }

        private async void OnLoggedIn(CIdLoggedInEventArgs args)
        {
            var result = await _cIdCommunicator.SendRequestAsTask<ProtoSLAgreementsRes>(new ProtoSLAgreementsReq(),
                PublicCancellationToken.None);

            if (result.Succeed)
            {
                _pendingAgreements = result.Response.PendingAgreements.Select(ToDomain).ToList();
                IsReady = true;
            }
        }

        private void OnSignedOut()
        {
            // Clears the list and readiness, so anything waiting on ready after the next login
            // waits for a fresh fetch.
            _pendingAgreements = new List<AgreementType>();
            IsReady = false;
        }

        /// <summary>
        /// Eula is the only known type. Any other server value throws, which aborts the whole fetch
        /// in OnLoggedIn.
        /// </summary>
        private static AgreementType ToDomain(ProtoSLAgreementType agreementType)
        {
            return agreementType switch
            {
                ProtoSLAgreementType.Eula => AgreementType.Eula,
                _ => throw new ArgumentOutOfRangeException(nameof(agreementType), agreementType, null)
            };
        }

        private static ProtoSLAgreementType ToProto(AgreementType agreementType)
        {
            return agreementType switch
            {
                AgreementType.Eula => ProtoSLAgreementType.Eula,
                _ => throw new ArgumentOutOfRangeException(nameof(agreementType), agreementType, null)
            };
        }
    }
}
