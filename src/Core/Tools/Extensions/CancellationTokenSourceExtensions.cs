/*
 * Cancels first so registered callbacks run, then disposes; a second call throws
 * ObjectDisposedException.
 */
using System.Threading;

namespace Core.Tools.Extensions;

public static class CancellationTokenSourceExtensions
{
    public static void CancelAndDispose(this CancellationTokenSource source)
    {
        source.Cancel();
        source.Dispose();
    }
}
