namespace Mobile.ViewModels.Chart.Drawings.Shapes;

/// <summary>
/// The directions a dragged shape may move in.
/// </summary>
public enum ShapeMovingInteractionKind
{
    MoveVerticallyAndHorizontally,
    MoveVertically,
    MoveHorizontally
}
