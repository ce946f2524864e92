namespace Mobile.Domain.Persistence
{
	/// <summary>
	/// A memento stored on its own in the storage file; the app holds one of each root type.
	/// </summary>
	public interface IRootMemento : IStorableMemento
	{
	}
}
