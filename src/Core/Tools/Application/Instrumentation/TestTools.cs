namespace Core.Tools.Application.Instrumentation;

/// <summary>
/// Whether the build's test tools are on; set from the build configuration at start.
/// </summary>
public static class TestTools
{
    public static bool AreEnabled { get; set; }
}
