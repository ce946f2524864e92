/*
 * Mutable plugin record: Id and Settings are fixed at construction, while the descriptive fields
 * are refreshed in place from newer data.
 */
namespace Mobile.Domain.Plugin;

public class PluginInfo : IPluginInfo
{
	public PluginInfo(long id, string title, string iconUrl, string description, string authorNickName,
		long authorUserId, string hashSum, PluginSettingsMemento settings)
	{
		Id = id;
		Title = title;
		IconUrl = iconUrl;
		Description = description;
		AuthorNickName = authorNickName;
		AuthorUserId = authorUserId;
		HashSum = hashSum;
		Settings = settings;
	}

	public long Id { get; }
	public string Title { get; private set; }
	public string IconUrl { get; private set; }
	public string Description { get; private set; }
	public string AuthorNickName { get; private set; }
	public long AuthorUserId { get; private set; }
	public string HashSum { get; private set; }
	/// <summary>
	/// The constructor does not set this, so it stays false until UpdateMetaData or UpdateFrom
	/// assigns it.
	/// </summary>
	public bool IsDraft { get; private set; }
	public byte[]? IconBytes { get; set; }
	public PluginSettingsMemento Settings { get; }

	public void UpdateMetaData(PluginMetaData metaData)
	{
		IsDraft = metaData.IsDraft;
	}

	/// <summary>
	/// Copies every descriptive field from source but keeps Id and Settings, so the same object and
	/// settings memento survive a refresh.
	/// </summary>
	public void UpdateFrom(IPluginInfo source)
	{
		Title = source.Title;
		IconUrl = source.IconUrl;
		Description = source.Description;
		AuthorNickName = source.AuthorNickName;
		AuthorUserId = source.AuthorUserId;
		HashSum = source.HashSum;
		IsDraft = source.IsDraft;
		// A source with no icon bytes keeps the bytes already held here instead of clearing them.
		IconBytes = source.IconBytes ?? IconBytes;
	}
}
