/*
 * Callback contract for being told that a repository collection changed, with no details.
 */
namespace Mobile.Domain.Repositories.Collections;

public interface IRepositoryItemsChangedEventListener
{
    void OnCollectionChanged();
}
