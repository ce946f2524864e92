namespace Mobile.ViewModels.Chart.Drawings.Shapes;

/// <summary>
/// The axis an edge handle is held to.
/// </summary>
public enum AnchorKind
{
    OnlyHorizontal,
    OnlyVertical
}
