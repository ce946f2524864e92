namespace Mobile.ViewModels.Chart;

/// <summary>
/// How a panel maps prices to pixels down from its top: the price at the top and the price
/// that one pixel spans.
/// </summary>
public interface IYTransformation
{
    double PixelPrice { get; }
    double PriceOnTop { get; }

    double PriceToPixel(double price);
}
