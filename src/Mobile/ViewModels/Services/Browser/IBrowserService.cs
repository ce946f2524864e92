namespace Mobile.ViewModels.Services.Browser;

/// <summary>
/// The phone's browser, handed in by the host.
/// </summary>
public interface IBrowserService
{
    void OpenSystemPreferredBrowser(string url);
}
