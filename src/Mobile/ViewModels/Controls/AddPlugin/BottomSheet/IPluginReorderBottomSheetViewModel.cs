/*
 * Bottom sheet for reordering, built on the same contracts as the other plugin sheets and tied to
 * one PluginInfo.
 */
using Core.Tools.NotifyPropertyChanged;
using Mobile.ViewModels.Base;
using Mobile.ViewModels.Services.Analytic;
using Mobile.ViewModels.Services.Navigation;

namespace Mobile.ViewModels.Controls.AddPlugin.BottomSheet;

public interface IPluginReorderBottomSheetViewModel : IBottomSheetViewModel, INavigatableViewModel, IViewModel, ITitleProvider, IAnalyticIdProvider, IDisposable, IInitializableViewModel
{
    PluginInfo PluginInfo { get; }
}
