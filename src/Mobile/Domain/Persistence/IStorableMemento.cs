namespace Mobile.Domain.Persistence
{
	/// <summary>
	/// A memento the storage file can hold.
	/// </summary>
	public interface IStorableMemento
	{
	}
}
