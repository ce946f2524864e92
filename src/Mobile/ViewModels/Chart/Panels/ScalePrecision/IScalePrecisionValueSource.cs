namespace Mobile.ViewModels.Chart.Panels.ScalePrecision;

/// <summary>
/// How many decimal digits a panel's price scale shows; a panel context only carries it.
/// </summary>
public interface IScalePrecisionValueSource
{
}
