namespace Core.Tools.Threading.Dispatcher;

/// <summary>
/// Queued actions of a higher priority run first; equal priorities run in the order queued.
/// </summary>
public enum DispatcherPriority
{
    Render,
    Normal,
    High
}
