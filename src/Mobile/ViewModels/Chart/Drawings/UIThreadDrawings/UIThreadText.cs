/*
 * Holds a text drawing's id, style and text as an immutable record.
 */
namespace Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

public sealed record UIThreadText(string DrawingId, DrawingStyle Style, string Text) : IUIThreadText;
