/*
 * Persistable root memento holding one boolean flag, IsShown.
 */
namespace Mobile.Domain.Persistence
{
	public class ChartTutorialMemento : IRootMemento
	{
		public bool IsShown { get; set; }
	}
}
