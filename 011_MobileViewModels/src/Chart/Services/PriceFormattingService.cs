using System.Globalization;

namespace Mobile.ViewModels.Chart.Services;

/// <summary>
/// Writes prices with a fixed number of decimal digits.
/// </summary>
public class PriceFormattingService : IPriceFormattingService
{
    public string Format(double price, int digits)
    {
        return price.ToString("F" + digits, CultureInfo.InvariantCulture);
    }
}
