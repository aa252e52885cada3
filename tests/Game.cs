// Runs the server stand-in on a free loopback port of its own and the example against it, as a
// player would: the token on the command line, the buttons on standard input, the screens read back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;

public sealed class Game : IDisposable
{
    // The build folder, such as bin/Debug/net10.0, is the same below each project.
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    private static readonly string build = Path.GetRelativePath(Path.Combine(Root, "tests"), AppContext.BaseDirectory);
    private readonly Process server;
    private readonly string host;

    public Game()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        host = "http://127.0.0.1:" + port;
        server = Process.Start("dotnet", new[] { Path.Combine(Root, "stubs/Server", build, "Server.dll"), "--PORT", port.ToString(), "--Logging:LogLevel:Default=Warning" });
        for (int i = 0; ; i++)
        {
            try
            {
                using TcpClient client = new TcpClient("127.0.0.1", port);
                return;
            }
            catch (SocketException) when (i < 150)
            {
                Thread.Sleep(100);
            }
        }
    }

    /// <summary>
    /// The screens that the example prints: after the start, then after each click.
    /// </summary>
    public List<string[]> Play(string token, params string[] clicks)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(Root, "example", build, "Example.dll"));
        if (token != null)
            start.ArgumentList.Add(token);
        start.Environment["API_HOST"] = host;
        using Process example = Process.Start(start);
        example.StandardError.ReadToEndAsync();
        try
        {
            foreach (string click in clicks)
                example.StandardInput.WriteLine(click);
            example.StandardInput.Close();
        }
        catch (IOException)
        {
            // The example quit before it read them.
        }
        string output = example.StandardOutput.ReadToEnd();
        example.WaitForExit();
        return output.Split("--\n", StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('\n', StringSplitOptions.RemoveEmptyEntries)).ToList();
    }

    // What the server says now, read the way the client reads it.
    public T Api<T>(string path)
    {
        using HttpClient client = new HttpClient();
        ApiResult result = JsonConvert.DeserializeObject<ApiResult>(client.GetStringAsync(host + "/api/" + path).Result);
        return JsonConvert.DeserializeObject<T>(result.data ?? "null");
    }

    public void Dispose()
    {
        server.Kill();
        server.WaitForExit();
    }
}
