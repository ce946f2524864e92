namespace Mobile.Domain.TestInstrumentation;

/// <summary>
/// Marks the long-lived objects that memory-leak test runs look for. It adds no behaviour.
/// </summary>
public abstract class MemoryTrackingObject
{
}
