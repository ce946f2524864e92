/*
 * Converts between stored values and mementoes by identity; PersistenceService treats a null
 * result, or one that is not a root memento, as not translatable.
 */
using Core.Mapper;
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence.Translators
{
    public interface IStorageTranslator
    {
        IStorableMemento TryToTranslateToMemento(string identity, DynamicVariantType storage);
        DynamicVariantType TryTranslateToStorage(IStorableMemento memento);
    }
}
