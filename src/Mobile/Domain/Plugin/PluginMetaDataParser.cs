using System.Text.Json;
using Core.Container;

namespace Mobile.Domain.Plugin;

/// <summary>
/// The metadata is a JSON object; its "IsDraft" value (any case) marks a draft.
/// </summary>
[Export(InstanceKind.Single, typeof(IPluginMetaDataParser))]
public class PluginMetaDataParser : IPluginMetaDataParser
{
	private static readonly JsonSerializerOptions _options = new() { PropertyNameCaseInsensitive = true };

	public bool TryParse(string metadata, out PluginMetaData pluginMetaData)
	{
		pluginMetaData = null;

		if (string.IsNullOrEmpty(metadata))
		{
			return false;
		}

		try
		{
			pluginMetaData = JsonSerializer.Deserialize<PluginMetaData>(metadata, _options);
			return pluginMetaData != null;
		}
		catch (JsonException)
		{
			return false;
		}
	}
}
