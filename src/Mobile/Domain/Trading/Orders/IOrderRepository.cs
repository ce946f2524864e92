using System;
using System.Collections.Generic;
using Mobile.Domain.Application.Ready;

namespace Mobile.Domain.Trading.Orders;

/// <summary>
/// The current account's pending orders; ready once the account is authorized and its orders
/// are read. Used on the main thread.
/// </summary>
public interface IOrderRepository : IReadyStatusProvider
{
    IReadOnlyCollection<IOrder> Orders { get; }

    /// <summary>
    /// Raised when the server reports a change of an order.
    /// </summary>
    event Action<IOrder> OrderChanged;
}
