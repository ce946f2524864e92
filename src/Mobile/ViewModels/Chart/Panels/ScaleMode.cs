namespace Mobile.ViewModels.Chart.Panels;

/// <summary>
/// How a panel's price scale follows scrolling.
/// </summary>
public enum ScaleMode
{
    /// <summary>
    /// Each panel fits its own visible prices.
    /// </summary>
    Auto,

    /// <summary>
    /// Every panel refits while any of them scrolls.
    /// </summary>
    AutoForAllPanels,

    /// <summary>
    /// The user moves the scale; nothing refits it.
    /// </summary>
    FreeMovement
}
