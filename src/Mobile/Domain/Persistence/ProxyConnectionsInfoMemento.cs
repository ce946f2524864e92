namespace Mobile.Domain.Persistence
{
	/// <summary>
	/// Registered with the common maps; this version stores no values in it.
	/// </summary>
	public class ProxyConnectionsInfoMemento
	{
	}
}
