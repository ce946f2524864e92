using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Tools.Cancellation;
using Mobile.Domain.Application.Ready;

namespace Mobile.Domain.AgreementConfirmation;

/// <summary>
/// The agreements the signed-in user still has to confirm; ready once they are known. Used on the
/// UI thread.
/// </summary>
public interface IAgreementConfirmationRepository : IReadyStatusProvider
{
    IReadOnlyCollection<AgreementType> GetAgreementsForConfirmation();

    /// <summary>
    /// Confirms the agreement on the server; it leaves the pending list once the server accepts.
    /// </summary>
    Task ConfirmAgreementAsync(AgreementType agreementType, IPublicCancellationToken cancellationToken);
}
