namespace Mobile.ViewModels.Chart.Drawings.Shapes;

/// <summary>
/// A part of a drawing the user can grab.
/// </summary>
public interface IShape
{
    ShapeMovingInteractionKind MovingInteractionKind { get; }
}
