using System.Collections.Generic;

namespace Mobile.Domain.Persistence
{
	/// <summary>
	/// One proxy server a plant can be reached through, with the environments it serves.
	/// </summary>
	public class ServerProxyInfoMemento
	{
		public string ServerIpAddress { get; set; }

		public string FriendlyName { get; set; }

		public string HostName { get; set; }

		public bool ForceIp { get; set; }

		public int Priority { get; set; }

		public List<ProxyEnvironmentMemento> ProxyEnvironments { get; set; } = new();
	}
}
