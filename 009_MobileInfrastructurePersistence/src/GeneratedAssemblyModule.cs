using System.Runtime.CompilerServices;
using StrongInject;

namespace Mobile.Infrastructure.Persistence
{
    /// <summary>
    /// Each service is a single instance, matching its Export attribute. Swapping an implementation
    /// means changing both places.
    /// </summary>
    [Register(typeof(JsonPersistenceFormatter), Scope.SingleInstance, typeof(IJsonPersistenceFormatter))]
    [Register(typeof(ObjectStorageFactory), Scope.SingleInstance, typeof(Core.Mapper.IObjectStorageFactory))]
    [Register(typeof(StorageVersionProvider), Scope.SingleInstance, typeof(IStorageVersionProvider))]
    [Register(typeof(StorageMigrator), Scope.SingleInstance, typeof(IStorageMigrator))]
    [Register(typeof(FileStorage), Scope.SingleInstance, typeof(IFileStorage))]
    [Register(typeof(Translators.StorageTranslator), Scope.SingleInstance, typeof(Translators.IStorageTranslator))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
