namespace Mobile.Domain.Analytic;

/// <summary>
/// Something the user did or met that analytics records; its type names it.
/// </summary>
public interface IAnalyticEvent
{
}
