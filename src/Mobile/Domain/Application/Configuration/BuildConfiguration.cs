/*
 * Loads the build flags and the EULA link once, in the constructor, from a JSON resource embedded
 * in this assembly. Because the properties are get-only, the values stay fixed for the lifetime of
 * the instance.
 */
using System.IO;
using System.Text.Json;
using Core.Container;

namespace Mobile.Domain.Application.Configuration;

/// <summary>
/// Reads the build's values from BuildConfiguration.json, shipped inside the app.
/// </summary>
[Export(InstanceKind.Single, typeof(IBuildConfiguration))]
public sealed class BuildConfiguration : IBuildConfiguration
{
    private const string ResourceName = "Mobile.Domain.Application.Configuration.BuildConfiguration.json";

    public BuildConfiguration()
    {
        // If the resource is missing, for instance after the JSON file is renamed or stops being
        // embedded, this throws FileNotFoundException when the instance is created.
        using var stream = typeof(BuildConfiguration).Assembly.GetManifestResourceStream(ResourceName)
                           ?? throw new FileNotFoundException(ResourceName);
        // JSON property names must match the record's parameter names, since JsonSerializer
        // matches names case-sensitively by default. A property missing from the JSON gets its
        // default value, false or null.
        var values = JsonSerializer.Deserialize<Values>(stream);
        ShowTestTools = values.ShowTestTools;
        ShowWebviewPlugins = values.ShowWebviewPlugins;
        EulaLink = values.EulaLink;
    }

    public bool ShowTestTools { get; }
    public bool ShowWebviewPlugins { get; }
    public string EulaLink { get; }

    private sealed record Values(bool ShowTestTools, bool ShowWebviewPlugins, string EulaLink);
}
