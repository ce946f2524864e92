using Core.Binding.Core;

namespace Mobile.ViewModels.Controls.AddPlugin;

/// <summary>
/// Общий интерфейс для VM кнопок плагинов и кнопки добавления нового
/// </summary>
public interface IPluginSystemButtonViewModel
{
    /// <summary>
    /// Shared by plugin buttons and the add button. Tap and long tap are separate commands.
    /// </summary>
    string Title { get; }
    PluginButtonIcon Icon { get; }
    bool IsVisible { get; }

    IMobileCommand TapCommand { get; }
    IMobileCommand LongTapCommand { get; }
}
