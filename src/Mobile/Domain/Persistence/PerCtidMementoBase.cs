/*
 * Generic root memento holding items keyed by a long id, plus an optional default item.
 */
using System.Collections.Generic;

namespace Mobile.Domain.Persistence;

public class PerCtidMementoBase<T> : IRootMemento where T : class
{
	public Dictionary<long, T> Items { get; set; } = new();

	public T? DefaultItem { get; set; }
}
