namespace Mobile.Infrastructure.WebView
{
    /// <summary>
    /// Where a message a web view posts goes, by its "type".
    /// </summary>
    public interface IWebViewMessageTypeParser
    {
        WebViewPostMessageRoute Parse(string message);
    }

    public enum WebViewPostMessageRoute
    {
        Unknown,
        Algo,
        Invite,
        MobileWeb
    }
}
