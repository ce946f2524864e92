/*
 * Supplies the light-theme chart palette (scheme 2). Every color is a fully opaque ARGB value
 * built once into a readonly field when the instance is created. GetColor maps each
 * ChartColorParameter to one of those fields. Callers that pass a parameter the switch does not
 * list get an ArgumentOutOfRangeException rather than a fallback color. Adding a new
 * ChartColorParameter value therefore also needs a new arm in GetColor.
 */
using Core.Container;
using Core.Tools.System;
using Mobile.Domain.Chart;

namespace Mobile.ViewModels.Chart.Colors.Schemes;

[Export(InstanceKind.Single, typeof(ILightThemeScheme2ChartColorProvider))]
public class LightThemeScheme2ChartColorProvider : ILightThemeScheme2ChartColorProvider
{
    /// <summary>
    /// Every field below uses alpha 255, so nothing in this scheme is translucent.
    /// </summary>
    private readonly Argb _background = Argb.From(a: 255, r: 255, g: 255, b: 255);
    private readonly Argb _foreground = Argb.From(a: 255, r: 0, g: 0, b: 0);
    private readonly Argb _grid = Argb.From(a: 255, r: 235, g: 235, b: 235);
    private readonly Argb _periodSeparators = Argb.From(a: 255, r: 203, g: 203, b: 203);
    private readonly Argb _tickVolume = Argb.From(a: 255, r: 187, g: 225, b: 239);

    /// <summary>
    /// Outline and fill hold equal values, so a candle's border matches its body. Changing only one
    /// of the pair makes them differ.
    /// </summary>
    private readonly Argb _bullOutline = Argb.From(a: 255, r: 0, g: 196, b: 118);
    private readonly Argb _bullFill = Argb.From(a: 255, r: 0, g: 196, b: 118);
    private readonly Argb _bearOutline = Argb.From(a: 255, r: 253, g: 0, b: 42);
    private readonly Argb _bearFill = Argb.From(a: 255, r: 253, g: 0, b: 42);

    /// <summary>
    /// Heikin Ashi candles get their own blue and light-red pair, kept apart from the green and red
    /// regular candles.
    /// </summary>
    private readonly Argb _bullOutlineHeikinAshi = Argb.From(a: 255, r: 70, g: 150, b: 250);
    private readonly Argb _bullFillHeikinAshi = Argb.From(a: 255, r: 70, g: 150, b: 250);
    private readonly Argb _bearOutlineHeikinAshi = Argb.From(a: 255, r: 255, g: 100, b: 100);
    private readonly Argb _bearFillHeikinAshi = Argb.From(a: 255, r: 255, g: 100, b: 100);

    /// <summary>
    /// Bid, sell and bear-bar colors repeat the bear red (253, 0, 42), and ask, buy and bull-bar
    /// colors repeat the bull green (0, 196, 118). The values are copied into each field rather
    /// than shared, so recoloring one side means editing every matching field.
    /// </summary>
    private readonly Argb _bidDot = Argb.From(255, 253, 0, 42);
    private readonly Argb _askDot = Argb.From(255, 0, 196, 118);
    private readonly Argb _bidLine = Argb.From(255, 253, 0, 42);
    private readonly Argb _askLine = Argb.From(255, 0, 196, 118);
    /// <summary>
    /// The line (70, 174, 208) is a slightly darker blue than the fill (84, 180, 211), which keeps
    /// the line visible against its own area.
    /// </summary>
    private readonly Argb _areaChartLine = Argb.From(255, 70, 174, 208);
    private readonly Argb _areaChartFill = Argb.From(255, 84, 180, 211);
    private readonly Argb _askPriceLine = Argb.From(255, 0, 196, 118);
    private readonly Argb _bidPriceLine = Argb.From(255, 253, 0, 42);
    private readonly Argb _buyDirection = Argb.From(255, 0, 196, 118);
    private readonly Argb _sellDirection = Argb.From(255, 253, 0, 42);
    private readonly Argb _bearBarChart = Argb.From(255, 253, 0, 42);
    private readonly Argb _bearBarChartHeikinAshi = Argb.From(255, 255, 100, 100);
    private readonly Argb _bullBarChart = Argb.From(255, 0, 196, 118);
    private readonly Argb _bullBarChartHeikinAshi = Argb.From(255, 70, 150, 250);

    /// <summary>
    /// Returns the stored field for the parameter. The four Historical bid and ask parameters have
    /// no fields of their own and reuse the area chart line and fill colors. Any unlisted value
    /// throws ArgumentOutOfRangeException carrying the parameter.
    /// </summary>
    public Argb GetColor(ChartColorParameter parameter)
    {
        return parameter switch
        {
            ChartColorParameter.Background => _background,
            ChartColorParameter.Foreground => _foreground,
            ChartColorParameter.Grid => _grid,
            ChartColorParameter.PeriodSeparators => _periodSeparators,
            ChartColorParameter.TickVolume => _tickVolume,

            ChartColorParameter.BullOutline => _bullOutline,
            ChartColorParameter.BullFill => _bullFill,
            ChartColorParameter.BearOutline => _bearOutline,
            ChartColorParameter.BearFill => _bearFill,

            ChartColorParameter.BullOutlineHeikinAshi => _bullOutlineHeikinAshi,
            ChartColorParameter.BullFillHeikinAshi => _bullFillHeikinAshi,
            ChartColorParameter.BearOutlineHeikinAshi => _bearOutlineHeikinAshi,
            ChartColorParameter.BearFillHeikinAshi => _bearFillHeikinAshi,

            ChartColorParameter.BidDot => _bidDot,
            ChartColorParameter.AskDot => _askDot,
            ChartColorParameter.BidLine => _bidLine,
            ChartColorParameter.AskLine => _askLine,
            ChartColorParameter.AreaChartLine => _areaChartLine,
            ChartColorParameter.AreaChartFill => _areaChartFill,
            ChartColorParameter.AskPriceLine => _askPriceLine,
            ChartColorParameter.BidPriceLine => _bidPriceLine,

            ChartColorParameter.BuyDirection => _buyDirection,
            ChartColorParameter.SellDirection => _sellDirection,
            ChartColorParameter.BearBarChart => _bearBarChart,
            ChartColorParameter.BearBarChartHeikinAshi => _bearBarChartHeikinAshi,
            ChartColorParameter.BullBarChart => _bullBarChart,
            ChartColorParameter.BullBarChartHeikinAshi => _bullBarChartHeikinAshi,

            ChartColorParameter.HistoricalBidLine => _areaChartLine,
            ChartColorParameter.HistoricalBidFill => _areaChartFill,
            ChartColorParameter.HistoricalAskLine => _areaChartLine,
            ChartColorParameter.HistoricalAskFill => _areaChartFill,

            _ => throw new ArgumentOutOfRangeException(nameof(parameter), parameter, null),
        };
    }
}
