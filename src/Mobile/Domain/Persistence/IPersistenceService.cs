using System;
using System.Threading.Tasks;

namespace Mobile.Domain.Persistence
{
	/// <summary>
	/// Holds the app's root mementos, read from the storage file, and writes them back on request.
	/// </summary>
	public interface IPersistenceService
	{
		/// <summary>
		/// Reads the storage file; the first memento asked for reads it when this was not called.
		/// </summary>
		void Load();

		/// <summary>
		/// The one memento of that type: the stored one, or a new one when the file has none.
		/// </summary>
		T GetMemento<T>() where T : class, IRootMemento, new();

		Task SaveMementoByTypeAsync(Type mementoType);

		Task SaveMementoAsync<T>() where T : class, IRootMemento, new();
	}
}
