using Core.Tools.NotifyPropertyChanged;
using Mobile.ViewModels.Base;
using Mobile.ViewModels.Services.Analytic;
using Mobile.ViewModels.Services.Navigation;

namespace Mobile.ViewModels.Controls.AddPlugin.BottomSheet;

/// <summary>
/// Общий интерфейс для всех справочников по плагинам со всими атрибутиками bottom sheet и навигацией
/// </summary>
public interface IPluginBottomSheetViewModel : IBottomSheetViewModel, INavigatableViewModel, IViewModel, ITitleProvider, IAnalyticIdProvider, IDisposable, IInitializableViewModel
{
    /// <summary>
    /// Height of the sheet, read together with the icon to lay out the plugin sheet.
    /// </summary>
    PluginButtonIcon Icon { get; }
    float Height { get; }
}
