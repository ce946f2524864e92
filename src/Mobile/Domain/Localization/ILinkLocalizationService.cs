namespace Mobile.Domain.Localization;

public interface ILinkLocalizationService
{
    /// <summary>
    /// The link with the app's language added, so the page opens in it.
    /// </summary>
    string FormatLinkWithLanguage(string link);
}
