/*
 * Root memento storing the invite app name, which may be null.
 */
using System;

namespace Mobile.Domain.Persistence
{
	public class InviteAppNameMemento : IRootMemento
	{
		public String? InviteAppName { get; set; }
	}
}
