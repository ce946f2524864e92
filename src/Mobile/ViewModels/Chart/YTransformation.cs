namespace Mobile.ViewModels.Chart;

public sealed record YTransformation(double PixelPrice, double PriceOnTop) : IYTransformation
{
    /// <summary>
    /// One price unit a pixel, with 0 at the top.
    /// </summary>
    public static YTransformation Default()
    {
        return new YTransformation(1, 0);
    }

    public double PriceToPixel(double price)
    {
        return (PriceOnTop - price) / PixelPrice;
    }
}
