/*
 * Declares a price formatting service class that adds no members of its own.
 */
namespace Mobile.ViewModels.Chart.Services;

public class PriceFormattingService : IPriceFormattingService
{
}
