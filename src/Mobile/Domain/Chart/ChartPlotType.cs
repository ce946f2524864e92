/*
 * The two ways candles can be plotted: plain candlesticks or Heikin Ashi.
 */
namespace Mobile.Domain.Chart;

public enum ChartPlotType
{
    Candlestick,
    HeikinAshi
}
