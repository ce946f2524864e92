namespace Mobile.Domain.Chart.Settings;

/// <summary>
/// What the web view is told of an action it asked for.
/// </summary>
public sealed record WebViewActionResult(bool IsSuccess, string? ErrorMessage)
{
    public static WebViewActionResult Failure(string errorMessage)
    {
        return new WebViewActionResult(false, errorMessage);
    }
}
