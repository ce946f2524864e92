/*
 * Registers the persistence implementations with StrongInject, each as a single shared instance
 * behind its interface, and adds a factory so any root memento type can be injected directly. That
 * factory asks the persistence service for the memento rather than building a new one, so every
 * consumer of a given root memento type gets the instance the service holds.
 */
using System.Runtime.CompilerServices;
using StrongInject;

namespace Mobile.Infrastructure.Persistence
{
    /// <summary>
    /// Each attribute pairs a concrete type with the service type it is resolved as.
    /// Scope.SingleInstance means the container creates one instance and reuses it for every
    /// dependent.
    /// </summary>
    [Register(typeof(JsonPersistenceFormatter), Scope.SingleInstance, typeof(IJsonPersistenceFormatter))]
    [Register(typeof(ObjectStorageFactory), Scope.SingleInstance, typeof(Core.Mapper.IObjectStorageFactory))]
    [Register(typeof(StorageVersionProvider), Scope.SingleInstance, typeof(IStorageVersionProvider))]
    [Register(typeof(StorageMigrator), Scope.SingleInstance, typeof(IStorageMigrator))]
    [Register(typeof(FileStorage), Scope.SingleInstance, typeof(IFileStorage))]
    [Register(typeof(Translators.StorageTranslator), Scope.SingleInstance, typeof(Translators.IStorageTranslator))]
    [Register(typeof(PersistenceService), Scope.SingleInstance, typeof(Mobile.Domain.Persistence.IPersistenceService))]
    [Register(typeof(MementoesIdentityMap), Scope.SingleInstance, typeof(Mobile.Domain.Persistence.IMementoesIdentityMap))]
    [Register(typeof(MigrationScriptsProvider), Scope.SingleInstance, typeof(IMigrationScriptsProvider))]
    [Register(typeof(CommonMapModule), Scope.SingleInstance, typeof(Core.Mapper.Configuration.MapModule))]
    public sealed class GeneratedAssemblyModule
    {
        /// <summary>
        /// A root memento is the one the persistence service holds.
        /// </summary>
        [Factory]
        public static T GetMemento<T>(Mobile.Domain.Persistence.IPersistenceService persistenceService)
            where T : class, Mobile.Domain.Persistence.IRootMemento, new()
            => persistenceService.GetMemento<T>();
    }
}
