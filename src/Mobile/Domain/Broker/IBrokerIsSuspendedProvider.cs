/*
 * Tells whether the broker with the given name is suspended.
 */
namespace Mobile.Domain.Broker;

public interface IBrokerIsSuspendedProvider
{
    bool IsSuspended(string brokerName);
}
