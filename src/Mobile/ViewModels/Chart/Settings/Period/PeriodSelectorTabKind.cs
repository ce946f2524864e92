namespace Mobile.ViewModels.Chart.Settings.Period;

/// <summary>
/// The period picker's tabs, one for each kind of period.
/// </summary>
public enum PeriodSelectorTabKind
{
    TimeFrame,
    Tick,
    Renko,
    Range,
    HeikinAshi
}
