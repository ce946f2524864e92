namespace Mobile.ViewModels.Base.Tabs;

/// <summary>
/// What a tabbed screen is opened with; its tabs are of kind TTabKind.
/// </summary>
public sealed class TabbedViewModelInitParameters<TTabKind> where TTabKind : struct, Enum
{
}
