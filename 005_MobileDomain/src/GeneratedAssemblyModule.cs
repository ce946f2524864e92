using StrongInject;

namespace Mobile.Domain
{
    [Register(typeof(Promises.PromiseFactory), Scope.SingleInstance, typeof(Promises.IPromiseFactory))]
    [Register(typeof(Repositories.Collections.RepositoryItemsCollectionFactory), Scope.SingleInstance, typeof(Repositories.Collections.IRepositoryItemsCollectionFactory))]
    [Register(typeof(Repositories.Collections.Filtering.FilteredRepositoryItemsCollectionFactory), Scope.SingleInstance, typeof(Repositories.Collections.Filtering.IFilteredRepositoryItemsCollectionFactory))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
