/*
 * Names each chart element that takes its own colour, with separate members for the Heikin Ashi
 * variants.
 */
namespace Mobile.Domain.Chart;

/// <summary>
/// The chart elements a colour scheme colours. Stored by member name.
/// </summary>
public enum ChartColorParameter
{
    /// <summary>
    /// Members have implicit values counting up from 0 in declaration order, so inserting a member
    /// shifts the number of every member after it.
    /// </summary>
    Background,
    Foreground,
    Grid,
    PeriodSeparators,
    TickVolume,
    BullOutline,
    BullFill,
    BearOutline,
    BearFill,
    BullOutlineHeikinAshi,
    BullFillHeikinAshi,
    BearOutlineHeikinAshi,
    BearFillHeikinAshi,
    BidDot,
    AskDot,
    BidLine,
    AskLine,
    AreaChartLine,
    AreaChartFill,
    AskPriceLine,
    BidPriceLine,
    BuyDirection,
    SellDirection,
    BearBarChart,
    BearBarChartHeikinAshi,
    BullBarChart,
    BullBarChartHeikinAshi,
    HistoricalBidLine,
    HistoricalBidFill,
    HistoricalAskLine,
    HistoricalAskFill
}
