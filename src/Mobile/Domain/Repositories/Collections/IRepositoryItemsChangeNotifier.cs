using Mobile.Domain.Application.Events;

namespace Mobile.Domain.Repositories.Collections;

/// <summary>
/// Tells of any change of a collection, whatever its item type.
/// </summary>
public interface IRepositoryItemsChangeNotifier
{
    IEvent<IRepositoryItemsChangedEventListener> ChangedEvent { get; }
}
