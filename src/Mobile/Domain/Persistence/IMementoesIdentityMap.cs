using System;

namespace Mobile.Domain.Persistence
{
	/// <summary>
	/// The names root mementos are stored under in the storage file.
	/// </summary>
	public interface IMementoesIdentityMap
	{
		string GetMementoIdentity(Type mementoType);
		bool TryGetMementoType(string identity, out Type mementoType);
	}
}
