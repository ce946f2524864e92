/*
 * Registers IsShown as a getter and setter pair so ChartDrawingsSetUpSwitcherMemento can be
 * written out and read back.
 */
using Core.Mapper.Configuration;

namespace Mobile.Domain.Persistence
{
	public class ChartDrawingsSetUpSwitcherMementoMap : ClassMap<ChartDrawingsSetUpSwitcherMemento>
	{
		public ChartDrawingsSetUpSwitcherMementoMap()
		{
			Map(memento => memento.IsShown, (memento, value) => memento.IsShown = value);
		}
	}
}
