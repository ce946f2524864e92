namespace Mobile.Domain.Plugin;

/// <summary>
/// What the server's metadata text says of a plugin.
/// </summary>
public sealed record PluginMetaData(bool IsDraft);
