namespace Mobile.Domain.Persistence
{
	public interface IInviteAppNamePersistenceService
	{
		/// <summary>
		/// Empty when unset; every assignment is saved.
		/// </summary>
		string InviteAppName { get; set; }
	}
}
