/*
 * Shared mapping for per-id mementos that maps DefaultItem as nullable and Items as a dictionary.
 * The protected constructor means a concrete subclass must fix both type arguments.
 */
using Core.Mapper.Configuration;

namespace Mobile.Domain.Persistence;

public class PerCtidMementoBaseMap<TPerCtidMemento, TMemento> : ClassMap<TPerCtidMemento>
	where TPerCtidMemento : PerCtidMementoBase<TMemento>, new()
	where TMemento : class
{
	protected PerCtidMementoBaseMap()
	{
		MapAsNullable(m => m.DefaultItem, (t, value) => t.DefaultItem = value);
		MapAsDictionary(m => m.Items, (t, value) => t.Items = value);
	}
}
