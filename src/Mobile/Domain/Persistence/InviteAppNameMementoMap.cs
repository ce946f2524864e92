/*
 * Registers InviteAppName as a getter and setter pair so the memento can be persisted and
 * restored.
 */
using Core.Mapper.Configuration;

namespace Mobile.Domain.Persistence
{
	public class InviteAppNameMementoMap : ClassMap<InviteAppNameMemento>
	{
		public InviteAppNameMementoMap()
		{
			Map(m => m.InviteAppName, (m, value) => m.InviteAppName = value);
		}
	}
}
