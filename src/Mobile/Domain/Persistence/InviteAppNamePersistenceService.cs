/*
 * Exposes the stored invite app name as one string property. It reads from a lazily created
 * memento and writes back through the persistence service. The memento is only created on the
 * first get or set.
 */
using System;
using Core.Container;

namespace Mobile.Domain.Persistence
{
	[Export(InstanceKind.Single, typeof(IInviteAppNamePersistenceService))]
	public class InviteAppNamePersistenceService : IInviteAppNamePersistenceService
	{
		#region Constructors

		public InviteAppNamePersistenceService(
			Lazy<InviteAppNameMemento> mementoLazy,
			IPersistenceService persistenceService)
		{
			_mementoLazy = mementoLazy;
			_persistenceService = persistenceService;
		}

		#endregion

		#region IInviteAppNamePersistenceService implementation

		public string InviteAppName
		{
			// A missing name reads as an empty string, so callers never get null from the getter.
			get => _mementoLazy.Value.InviteAppName ?? string.Empty;
			set
			{
				_mementoLazy.Value.InviteAppName = value;
				// The save is started but not awaited, so the setter returns before the write
				// completes.
				_persistenceService.SaveMementoByTypeAsync(typeof(InviteAppNameMemento));
			}
		}

		#endregion

		#region Private Readonly Fields

		private readonly Lazy<InviteAppNameMemento> _mementoLazy;
		private readonly IPersistenceService _persistenceService;

		#endregion
	}
}
