using System;
using Mobile.Domain.Symbols;

namespace Mobile.Domain.Trading.Orders;

/// <summary>
/// A pending order of the current account, as the trading server last reported it.
/// </summary>
public interface IOrder
{
    long OrderId { get; }
    ISymbol Symbol { get; }
    TradeSide TradeSide { get; }
    OrderType OrderType { get; }
    decimal EntryPrice { get; }
    StopTriggerMethod StopTriggerMethod { get; }
    decimal SubmittedSize { get; }
    DateTime? ExpireDate { get; }

    /// <summary>
    /// The stop loss price; null without a stop loss.
    /// </summary>
    double? StopLoss { get; }

    double StopLossInPips { get; }
    StopTriggerMethod StopLossTriggerMethod { get; }
    bool IsStopLossTrailing { get; }
    bool IsGuaranteedStopLoss { get; }

    /// <summary>
    /// Null without a take profit.
    /// </summary>
    double? TakeProfitInPips { get; }

    double? SlippageInPips { get; }
}
