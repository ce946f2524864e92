/*
 * Splits cancellation into two halves that share one source. The private token kept by its creator
 * can Cancel, while its PublicToken only observes that same source. Code given just the public
 * side can check for cancellation but never trigger it.
 */
using System.Threading;
using Core.Container;

namespace Core.Tools.Cancellation;

[Export(InstanceKind.Single, typeof(IPrivateCancellationTokenFactory))]
public sealed class PrivateCancellationTokenFactory : IPrivateCancellationTokenFactory
{
    public IPrivateCancellationToken Create()
    {
        return new PrivateCancellationToken();
    }

    private sealed class PrivateCancellationToken : IPrivateCancellationToken
    {
        private readonly CancellationTokenSource _source = new();

        public PrivateCancellationToken()
        {
            // The public token wraps this source's token, so Cancel below is visible through it at
            // once.
            PublicToken = new PublicCancellationToken(_source.Token);
        }

        public IPublicCancellationToken PublicToken { get; }

        public void Cancel()
        {
            _source.Cancel();
        }
    }
}
