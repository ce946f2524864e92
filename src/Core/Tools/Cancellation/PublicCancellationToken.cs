/*
 * Read-only view over a System.Threading token. IsCanceled reports a requested cancellation, and
 * SystemThreadingToken can be passed on to framework async calls.
 */
using System.Threading;

namespace Core.Tools.Cancellation;

public sealed class PublicCancellationToken : IPublicCancellationToken
{
    /// <summary>
    /// A token that is never cancelled.
    /// </summary>
    public static IPublicCancellationToken None { get; } = new PublicCancellationToken(CancellationToken.None);

    public PublicCancellationToken(CancellationToken systemThreadingToken)
    {
        SystemThreadingToken = systemThreadingToken;
    }

    /// <summary>
    /// Read live from the token, so it turns true as soon as the owning source is cancelled.
    /// </summary>
    public bool IsCanceled => SystemThreadingToken.IsCancellationRequested;
    public CancellationToken SystemThreadingToken { get; }
}
