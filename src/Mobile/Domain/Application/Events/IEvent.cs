namespace Mobile.Domain.Application.Events;

/// <summary>
/// A listener-interface event: listeners are called on the thread kind the event belongs to.
/// </summary>
public interface IEvent<in TListener> where TListener : class
{
    /// <summary>
    /// A listener added with keepStrongReference false is held weakly and drops out once collected.
    /// </summary>
    void AddListener(TListener listener, bool keepStrongReference);

    void RemoveListener(TListener listener);
}
