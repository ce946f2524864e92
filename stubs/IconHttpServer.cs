// Stand-in for the servers that host plugin icons: a plain HTTP server on 127.0.0.1 that answers
// GET /icons/{algorithm id}.png with the seed plugin's icon bytes.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Stubs;

public sealed class IconHttpServer : IDisposable
{
    private readonly SeedData _seed;
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    private readonly CancellationTokenSource _stop = new();

    public IconHttpServer(SeedData seed)
    {
        _seed = seed;
        _listener.Start();
        _ = AcceptLoopAsync();
    }

    public string IconUrl(long algorithmId)
    {
        return $"http://{IPAddress.Loopback}:{((IPEndPoint)_listener.LocalEndpoint).Port}/icons/{algorithmId}.png";
    }

    public void Dispose()
    {
        _stop.Cancel();
        _listener.Stop();
    }

    private async Task AcceptLoopAsync()
    {
        try
        {
            while (true)
            {
                using var client = await _listener.AcceptTcpClientAsync(_stop.Token);

                try
                {
                    await AnswerAsync(client.GetStream());
                }
                catch (IOException)
                {
                }
            }
        }
        catch (Exception) when (_stop.IsCancellationRequested)
        {
        }
    }

    private async Task AnswerAsync(NetworkStream stream)
    {
        using var reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);
        // Only the request target is read from the first line; the method is ignored and headers
        // are skipped, so a HEAD request gets the icon body too, unlike HTTP, which sends no body
        // for HEAD.
        var path = (await reader.ReadLineAsync())?.Split(' ') is [_, var target, ..] ? target : string.Empty;
        while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
        {
        }

        var plugin = _seed.Users.SelectMany(user => user.Plugins)
            .FirstOrDefault(seedPlugin => path == $"/icons/{seedPlugin.AlgorithmId}.png");
        var body = plugin == null ? Array.Empty<byte>() : Convert.FromBase64String(plugin.Icon);
        var head = plugin == null ? "404 Not Found" : "200 OK";
        await stream.WriteAsync(Encoding.ASCII.GetBytes(
            $"HTTP/1.1 {head}\r\nContent-Type: image/png\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
        await stream.WriteAsync(body);
    }
}
