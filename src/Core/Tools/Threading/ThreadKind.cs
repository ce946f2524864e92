namespace Core.Tools.Threading;

/// <summary>
/// The app's own threads: the main thread (domain, repositories, server answers) and the UI thread
/// (view models).
/// </summary>
public enum ThreadKind
{
    Main,
    UserInterface
}
