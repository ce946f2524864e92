/*
 * Sends a nickname's attribution link to the account server and logs whether the server saved or
 * refused it.
 */
using Core.Container;
using Core.Protobuf.Social;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Cancellation;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection.Tasks;
using Mobile.Domain.Social;

namespace Mobile.Infrastructure.Social
{
    [Export(InstanceKind.Single, typeof(ISponsorInfoRepository))]
    public sealed class SponsorInfoRepository : ISponsorInfoRepository
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(SponsorInfoRepository));

        private readonly ICIdCommunicator _cIdCommunicator;

        public SponsorInfoRepository(ICIdCommunicator cIdCommunicator)
        {
            _cIdCommunicator = cIdCommunicator;
        }

        /// <summary>
        /// Sent once the account server is connected.
        /// </summary>
        public async void AttributeWithLink(string nickname, string link)
        {
            // The caller gets no task, so it cannot wait for the request or see its result; the
            // outcome appears only in the log.
            await _cIdCommunicator.ReadyAsync(PublicCancellationToken.None);
            // Neither wait can be cancelled, since both use PublicCancellationToken.None.
            var result = await _cIdCommunicator.SendRequestAsTask<ProtoSLAttributeRes>(
                new ProtoSLAttributeReq { Nickname = nickname, Link = link }, PublicCancellationToken.None);
            _logger.Info("Attribution to {0} {1}", nickname, result.Succeed ? "saved" : "refused");
        }
    }
}
