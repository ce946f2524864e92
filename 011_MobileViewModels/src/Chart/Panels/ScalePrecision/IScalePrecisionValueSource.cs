namespace Mobile.ViewModels.Chart.Panels.ScalePrecision;

/// <summary>
/// How many decimal digits a panel's price scale shows.
/// </summary>
public interface IScalePrecisionValueSource
{
    int Precision { get; }
}
