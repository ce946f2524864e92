namespace Mobile.ViewModels.Chart.Services;

/// <summary>
/// How a panel's prices are written; a panel context only carries it.
/// </summary>
public interface IPriceFormattingService
{
}
