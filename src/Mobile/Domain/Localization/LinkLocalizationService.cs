using System.Globalization;
using Core.Container;

namespace Mobile.Domain.Localization;

/// <summary>
/// Adds the UI language as the "lang" query parameter.
/// </summary>
[Export(InstanceKind.Single, typeof(ILinkLocalizationService))]
public sealed class LinkLocalizationService : ILinkLocalizationService
{
    public string FormatLinkWithLanguage(string link)
    {
        var separator = link.Contains('?') ? '&' : '?';
        return $"{link}{separator}lang={CultureInfo.CurrentUICulture.TwoLetterISOLanguageName}";
    }
}
