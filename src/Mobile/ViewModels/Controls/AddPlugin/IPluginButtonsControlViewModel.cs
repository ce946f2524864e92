using Core.Tools.NotifyPropertyChanged;
using Mobile.ViewModels.Instrumentation.Collections;

namespace Mobile.ViewModels.Controls.AddPlugin;

/// <summary>
/// Общий интерфейс для vm разных version кнопок плагинов
/// </summary>
public interface IPluginButtonsControlViewModel : IViewModel, IDisposable
{
    /// <summary>
    /// The buttons can be plugin buttons or the add button.
    /// </summary>
    UIThreadCollection<IPluginSystemButtonViewModel> Buttons { get; }
    bool IsVisible { get; }
}
