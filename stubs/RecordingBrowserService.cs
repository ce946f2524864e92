// Stand-in for the phone's system browser: it records the links the app opens.
using System.Collections.Concurrent;
using Mobile.ViewModels.Services.Browser;

namespace Stubs;

public sealed class RecordingBrowserService : IBrowserService
{
    public ConcurrentQueue<string> OpenedLinks { get; } = new();

    public void OpenSystemPreferredBrowser(string url)
    {
        OpenedLinks.Enqueue(url);
    }
}
