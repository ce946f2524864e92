/*
 * Supplies the mapper with a fresh, empty DynamicVariantType each time it needs an object storage.
 */
using Core.Container;
using Core.Mapper;

namespace Mobile.Infrastructure.Persistence
{
    [Export(InstanceKind.Single, typeof(IObjectStorageFactory))]
    public class ObjectStorageFactory : IObjectStorageFactory
    {
        public IObjectStorage Create()
        {
            return new DynamicVariantType();
        }
    }
}
