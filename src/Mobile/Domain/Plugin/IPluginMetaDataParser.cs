namespace Mobile.Domain.Plugin;

public interface IPluginMetaDataParser
{
	/// <summary>
	/// False for text that is not a plugin's metadata.
	/// </summary>
	bool TryParse(string metadata, out PluginMetaData pluginMetaData);
}
