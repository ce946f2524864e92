namespace Mobile.ViewModels.Base.TabToolbarItems;

/// <summary>
/// A button a tab puts in the screen's toolbar.
/// </summary>
public interface IToolbarItemViewModel : IViewModel
{
}
