/*
 * Plain mutable holder for a proxy environment's name and type strings.
 */
namespace Mobile.Domain.Persistence
{
	public class ProxyEnvironmentMemento
	{
		public string EnvironmentName { get; set; }

		public string EnvironmentType { get; set; }
	}
}
