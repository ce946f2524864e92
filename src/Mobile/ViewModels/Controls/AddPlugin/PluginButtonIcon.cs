/*
 * Icons a plugin button can show, including the add-plugin icon.
 */
namespace Mobile.ViewModels.Controls.AddPlugin;

public enum PluginButtonIcon
{
    Open20,
    Open40,
    Open50,
    Open60,
    Open80,
    Open100,
    Open20v2,
    Open40v2,
    AddPluginIcon,
}
