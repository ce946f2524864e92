/*
 * Converts between stored DynamicVariantType entries and memento objects through the class mapper,
 * using the identity map to turn an identity string into a memento type. In both directions it
 * returns null instead of throwing when the type is unknown or has no class map. On restore it
 * also returns null when the mapper fails. Callers must therefore handle a null result.
 */
using System;
using Core.Container;
using Core.Mapper;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence.Translators
{
    [Export(InstanceKind.Single, typeof(IStorageTranslator))]
    public class StorageTranslator : IStorageTranslator
    {
        public StorageTranslator(IMementoesIdentityMap mementoesIdentityMap, IClassMapper classMapper)
        {
            _mementoesIdentityMap = mementoesIdentityMap;
            _classMapper = classMapper;
        }

        public IStorableMemento TryToTranslateToMemento(string identity, DynamicVariantType storage)
        {
            // An unknown identity returns null without logging, unlike the missing class map case
            // below.
            if (!_mementoesIdentityMap.TryGetMementoType(identity, out var mementoType))
            {
                return null;
            }

            if (!_classMapper.CanMap(mementoType))
            {
                _logger.Info("The ClassMap for memento {0} is not registered", mementoType.Name);
                return null;
            }

            try
            {
                // If the restored object is not an IStorableMemento, the cast throws and the catch
                // below turns that into null.
                return (IStorableMemento)_classMapper.Restore(mementoType, storage);
            }
            catch (Exception ex)
            {
                // Dumps the stored entry and the exception to the log, then returns null, so one
                // bad entry does not abort the caller.
                _logger.Info("Dump storage");
                _logger.Info(storage.ToString());
                _logger.Info(ex, null);
                _logger.DevError($"Memento with id = {identity} was restored with exception:");
                return null;
            }
        }

        public DynamicVariantType TryTranslateToStorage(IStorableMemento memento)
        {
            var mementoType = memento.GetType();
            if (!_classMapper.CanMap(mementoType))
            {
                return null;
            }

            // as yields null if the mapper returns some other IObjectStorage type.
            return _classMapper.Store(memento) as DynamicVariantType;
        }
        private readonly IClassMapper _classMapper;
        private readonly IMementoesIdentityMap _mementoesIdentityMap;
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(StorageTranslator));
    }
}
