namespace Mobile.Domain.Plugin;

/// <summary>
/// A web plugin the signed-in user has access to.
/// </summary>
public interface IPluginInfo
{
	long Id { get; }
	string Title { get; }
	string IconUrl { get; }
	string Description { get; }
	string AuthorNickName { get; }
	long AuthorUserId { get; }
	string HashSum { get; }

	/// <summary>
	/// A draft is not shown to the user.
	/// </summary>
	bool IsDraft { get; }

	/// <summary>
	/// Null until the icon is downloaded.
	/// </summary>
	byte[]? IconBytes { get; set; }

	PluginSettingsMemento Settings { get; }

	void UpdateMetaData(PluginMetaData metaData);

	/// <summary>
	/// Takes the details of a fresher copy of the same plugin; an icon it does not have yet is kept.
	/// </summary>
	void UpdateFrom(IPluginInfo source);
}
