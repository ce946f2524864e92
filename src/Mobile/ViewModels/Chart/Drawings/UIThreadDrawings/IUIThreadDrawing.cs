namespace Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

/// <summary>
/// A drawing on the chart, as the UI thread holds it.
/// </summary>
public interface IUIThreadDrawing
{
    string DrawingId { get; }
    DrawingStyle Style { get; }
}
