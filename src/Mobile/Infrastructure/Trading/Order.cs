/*
 * Holds one pending order as plain properties. The order id and symbol are fixed when the object
 * is built. Update overwrites every other property in one pass from a ProtoOrder, casting server
 * enums and numbers to the domain types. Until the first Update call, those properties keep their
 * C# default values (zero, false or null).
 */
using System;
using Core.Protobuf.Server;
using Mobile.Domain.Symbols;
using Mobile.Domain.Trading;
using Mobile.Domain.Trading.Orders;

namespace Mobile.Infrastructure.Trading
{
    /// <summary>
    /// A pending order as the trading server last reported it.
    /// </summary>
    public sealed class Order : IOrder
    {
        public Order(long orderId, ISymbol symbol)
        {
            OrderId = orderId;
            Symbol = symbol;
        }

        public long OrderId { get; }
        /// <summary>
        /// Can be null: OrderRepository passes null when the symbol lookup by name yields no model.
        /// </summary>
        public ISymbol Symbol { get; }
        public TradeSide TradeSide { get; private set; }
        public OrderType OrderType { get; private set; }
        public decimal EntryPrice { get; private set; }
        public StopTriggerMethod StopTriggerMethod { get; private set; }
        public decimal SubmittedSize { get; private set; }
        public DateTime? ExpireDate { get; private set; }
        public double? StopLoss { get; private set; }
        public double StopLossInPips { get; private set; }
        public StopTriggerMethod StopLossTriggerMethod { get; private set; }
        public bool IsStopLossTrailing { get; private set; }
        public bool IsGuaranteedStopLoss { get; private set; }
        public double? TakeProfitInPips { get; private set; }
        public double? SlippageInPips { get; private set; }

        /// <summary>
        /// Every mutable property is reassigned on each call. A nullable field missing from a later
        /// report therefore becomes null (or 0 for StopLossInPips) instead of keeping its earlier
        /// value.
        /// </summary>
        public void Update(ProtoOrder order)
        {
            // The enum casts map numbers one to one and do no range check. A server value with no
            // matching domain member becomes an unnamed enum value.
            TradeSide = (TradeSide)order.TradeSide;
            OrderType = (OrderType)order.OrderType;
            EntryPrice = (decimal)order.EntryPrice;
            StopTriggerMethod = (StopTriggerMethod)order.StopTriggerMethod;
            SubmittedSize = (decimal)order.Volume;
            // The server sends Unix milliseconds, which are converted to a UTC DateTime. A missing
            // timestamp leaves ExpireDate null, meaning no expiry.
            ExpireDate = order.ExpirationTimestamp.HasValue ? DateTimeOffset.FromUnixTimeMilliseconds(order.ExpirationTimestamp.Value).UtcDateTime : null;
            StopLoss = order.StopLoss;
            // A missing relative stop loss is stored as 0 pips rather than null, unlike
            // TakeProfitInPips and SlippageInPips. So 0 here covers both "not sent" and an actual
            // zero.
            StopLossInPips = order.RelativeStopLoss ?? 0;
            StopLossTriggerMethod = (StopTriggerMethod)order.StopLossTriggerMethod;
            IsStopLossTrailing = order.TrailingStopLoss;
            IsGuaranteedStopLoss = order.GuaranteedStopLoss;
            TakeProfitInPips = order.RelativeTakeProfit;
            SlippageInPips = order.SlippageInPips;
        }
    }
}
