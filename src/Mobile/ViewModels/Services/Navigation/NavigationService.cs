/*
 * Keeps the open screens as a list in opening order, which OpenViewModels exposes directly rather
 * than as a copy. Push by type builds the screen from the factory map, starts its initialization
 * and then adds it; Push by object only adds. TryDisposeAndClose disposes a screen only after
 * removing it.
 */
using System;
using System.Collections.Generic;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.ViewModels.Base;
using Mobile.ViewModels.Controls.AddPlugin.BottomSheet;

namespace Mobile.ViewModels.Services.Navigation;

/// <summary>
/// Keeps the stack of open screens, which the platform shows. Screens opened by type are created
/// through the container.
/// </summary>
[Export(InstanceKind.Single, typeof(INavigationService))]
public sealed class NavigationService : INavigationService
{
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(NavigationService));

    private readonly Dictionary<Type, Func<object>> _factories;
    private readonly List<object> _openViewModels = new();

    public NavigationService(
        Func<IPluginBottomSheetViewModel> pluginBottomSheetViewModelFactory,
        Func<IPluginSettingsBottomSheetViewModel> pluginSettingsBottomSheetViewModelFactory,
        Func<IPluginInfoBottomSheetViewModel> pluginInfoBottomSheetViewModelFactory,
        Func<IPluginReorderBottomSheetViewModel> pluginReorderBottomSheetViewModelFactory)
    {
        // Only these four types can be opened by type. Any other type makes Push throw
        // KeyNotFoundException from the dictionary lookup.
        _factories = new Dictionary<Type, Func<object>>
        {
            [typeof(IPluginBottomSheetViewModel)] = pluginBottomSheetViewModelFactory,
            [typeof(IPluginSettingsBottomSheetViewModel)] = pluginSettingsBottomSheetViewModelFactory,
            [typeof(IPluginInfoBottomSheetViewModel)] = pluginInfoBottomSheetViewModelFactory,
            [typeof(IPluginReorderBottomSheetViewModel)] = pluginReorderBottomSheetViewModelFactory
        };
    }

    public IReadOnlyList<object> OpenViewModels => _openViewModels;

    public void Push(Type viewModelType, object parameter)
    {
        var viewModel = _factories[viewModelType]();

        if (viewModel is IInitializableViewModel initializable)
        {
            // Initialization is started but not awaited, so the screen is pushed and logged while
            // it may still be initializing.
            _ = initializable.InitializeAsync(parameter);
        }

        Push(viewModel);
    }

    public void Push(object viewModel)
    {
        _logger.Info("Open {0}", viewModel.GetType().Name);
        // There is no duplicate check: pushing the same object twice lists it twice, and one close
        // removes only the first entry.
        _openViewModels.Add(viewModel);
    }

    public bool TryDisposeAndClose(object viewModel)
    {
        // A screen not in the list is neither disposed nor logged.
        if (!_openViewModels.Remove(viewModel))
        {
            return false;
        }

        _logger.Info("Close {0}", viewModel.GetType().Name);
        (viewModel as IDisposable)?.Dispose();
        return true;
    }
}
