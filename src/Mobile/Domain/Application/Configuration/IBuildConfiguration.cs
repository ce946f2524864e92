namespace Mobile.Domain.Application.Configuration;

/// <summary>
/// Values fixed for a build of the app.
/// </summary>
public interface IBuildConfiguration
{
    bool ShowTestTools { get; }
    bool ShowWebviewPlugins { get; }
    string EulaLink { get; }
}
