/*
 * Adds a text string to the UI-thread drawing contract.
 */
namespace Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

public interface IUIThreadText : IUIThreadDrawing
{
    string Text { get; }
}
