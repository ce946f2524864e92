using System.Threading.Tasks;

namespace Mobile.ViewModels.Base;

/// <summary>
/// A view model that takes a parameter when it is opened.
/// </summary>
public interface IInitializableViewModel
{
    /// <summary>
    /// Whether a second InitializeAsync may apply its parameter too.
    /// </summary>
    bool IsSecondInitializationAllowed { get; }

    Task InitializeAsync(object parameter);
}
