namespace Mobile.Domain.Analytic.Events.Plugins;

/// <summary>
/// Loading the web plugins failed: which plugin (empty when none) and why.
/// </summary>
public sealed record WebviewPluginsErrorEvent(string PluginName, string Error) : IAnalyticEvent;
