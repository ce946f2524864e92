/*
 * Registers IsShown as a getter and setter pair so ChartTutorialMemento round-trips through the
 * mapper.
 */
using Core.Mapper.Configuration;

namespace Mobile.Domain.Persistence
{
	public class ChartTutorialMementoMap : ClassMap<ChartTutorialMemento>
	{
		public ChartTutorialMementoMap()
		{
			Map(memento => memento.IsShown, (memento, value) => memento.IsShown = value);
		}
	}
}
