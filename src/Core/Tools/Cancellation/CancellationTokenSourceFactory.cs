/*
 * Each call returns a new, uncancelled CancellationTokenSource owned by the caller.
 */
using System.Threading;
using Core.Container;

namespace Core.Tools.Cancellation;

[Export(InstanceKind.Single, typeof(ICancellationTokenSourceFactory))]
public sealed class CancellationTokenSourceFactory : ICancellationTokenSourceFactory
{
    public CancellationTokenSource Create()
    {
        return new CancellationTokenSource();
    }
}
