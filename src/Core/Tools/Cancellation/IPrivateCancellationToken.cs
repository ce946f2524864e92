namespace Core.Tools.Cancellation;

/// <summary>
/// Kept by its owner, who alone can cancel; others get the PublicToken.
/// </summary>
public interface IPrivateCancellationToken
{
    IPublicCancellationToken PublicToken { get; }
    void Cancel();
}
