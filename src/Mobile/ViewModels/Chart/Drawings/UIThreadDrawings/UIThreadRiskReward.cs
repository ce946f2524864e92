/*
 * Holds a risk/reward drawing's id, style, new-drawing flag, four chart points and optional
 * top/bottom ratio as an immutable record.
 */
using Mobile.Domain.Drawings;

namespace Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

public sealed record UIThreadRiskReward(
    string DrawingId,
    DrawingStyle Style,
    bool IsNewDrawing,
    ChartPoint APoint,
    ChartPoint BPoint,
    ChartPoint CPoint,
    ChartPoint DPoint,
    decimal? TopBottomRatio) : IUIThreadRiskReward;
