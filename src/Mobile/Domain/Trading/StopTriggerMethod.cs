namespace Mobile.Domain.Trading;

/// <summary>
/// Which price of a symbol triggers a stop order or a stop loss.
/// </summary>
public enum StopTriggerMethod
{
    Trade,
    Opposite,
    DoubleTrade,
    DoubleOpposite
}
