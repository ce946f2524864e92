using Mobile.Connection.Connection;

namespace Mobile.Domain.Application.Configuration;

/// <summary>
/// What the host gives the app at launch.
/// </summary>
public sealed class ApplicationSettings
{
    /// <summary>
    /// The folder the app keeps its storage file in.
    /// </summary>
    public string DataFolder { get; init; }

    public ConnectionEndPoint CIdEndPoint { get; init; }

    public ConnectionEndPoint TradingEndPoint { get; init; }

    /// <summary>
    /// How long a chart's trendbar request may go unanswered before it counts as hanging.
    /// </summary>
    public TimeSpan TrendbarRequestTimeout { get; init; } = TimeSpan.FromSeconds(10);
}
