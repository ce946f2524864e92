namespace Mobile.ViewModels.Chart.Services;

public interface IPriceFormattingService
{
    string Format(double price, int digits);
}
