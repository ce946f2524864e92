namespace Mobile.Domain.Trade.Calculations;

public static class ProfitCalculationService
{
    /// <summary>
    /// A gross profit is volume × price difference × exchange rate; given the profit and one of
    /// the two factors, this gives the other.
    /// </summary>
    public static decimal ReverseGrossProfitToVolumeOrPriceDifference(decimal volumeOrPriceDifference, decimal grossProfit,
        decimal exchangeRate)
    {
        return grossProfit / (volumeOrPriceDifference * exchangeRate);
    }
}
