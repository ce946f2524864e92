/*
 * Persistable root memento holding one boolean flag, IsShown.
 */
namespace Mobile.Domain.Persistence
{
	public class ChartDrawingsSetUpSwitcherMemento : IRootMemento
	{
		public bool IsShown { get; set; }
	}
}
