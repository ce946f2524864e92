using System;
using System.Collections.Generic;

namespace Mobile.ViewModels.Services.Navigation;

/// <summary>
/// Opens and closes the app's screens; used on the UI thread.
/// </summary>
public interface INavigationService
{
    /// <summary>
    /// The open screens, the topmost last.
    /// </summary>
    IReadOnlyList<object> OpenViewModels { get; }

    /// <summary>
    /// Opens a new screen of that type, initialized with the parameter.
    /// </summary>
    void Push(Type viewModelType, object parameter);

    void Push(object viewModel);

    /// <summary>
    /// Closes and disposes the screen; false when it is not open.
    /// </summary>
    bool TryDisposeAndClose(object viewModel);
}
