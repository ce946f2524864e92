namespace Mobile.ViewModels.Instrumentation.ThreadZone;

/// <summary>
/// Marks a class whose members are called on the UI thread.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class UIThreadZoneAttribute : Attribute
{
}
