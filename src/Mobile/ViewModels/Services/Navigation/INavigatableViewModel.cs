using Mobile.ViewModels.Base;

namespace Mobile.ViewModels.Services.Navigation;

/// <summary>
/// A screen the navigation service opens and closes.
/// </summary>
public interface INavigatableViewModel : IViewModel
{
}
