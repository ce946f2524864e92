/*
 * Lets a subscriber receive messages of type T. It is covariant, so a subscription to a derived
 * type can be used as one to its base type.
 */
using System;

namespace Mobile.Connection.Handlers.Inbound
{
    public interface IMessageSubscription<out T>
    {
        event Action<T> Received;
    }
}
