namespace Mobile.Domain.Analytic;

/// <summary>
/// The platform's analytics backend, handed in by the host.
/// </summary>
public interface IAnalyticService
{
	void Track(IAnalyticEvent analyticEvent);
}
