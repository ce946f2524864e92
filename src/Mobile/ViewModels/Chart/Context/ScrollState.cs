namespace Mobile.ViewModels.Chart.Context;

/// <summary>
/// Which panel of the chart the user is scrolling, if any.
/// </summary>
public sealed class ScrollState
{
    public IPanelContext ScrollingPanelContext { get; set; }
}
