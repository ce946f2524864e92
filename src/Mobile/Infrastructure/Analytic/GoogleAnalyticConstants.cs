/*
 * Declares one public integer constant, DispatchInterval, with the value 5.
 */
namespace Mobile.Infrastructure.Analytic;

public static class GoogleAnalyticConstants
{
    public const int DispatchInterval = 5;
}
