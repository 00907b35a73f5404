using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace talraNo.Tests.Pbx;

/// <summary>
/// Starts the PBX stand-in (stubs/pbx, built with the solution) on a free loopback port with a test
/// user, and stops it on Dispose. The client reaches it by the host name the user types: <see cref="Host"/>.
/// </summary>
public sealed class PbxStandIn : IDisposable
{
    public const string Username = "1000";
    public const string Password = "test-password";
    public const string Extension = "1000";
    public const string AuthPass = "test-sip-pass";

    private readonly Process _process;

    public PbxStandIn() : this([]) { }

    /// <param name="settings">more stand-in settings, e.g. "--Pbx:SecurityCode=123456"</param>
    internal PbxStandIn(params string[] settings)
    {
        // A port found free can be taken by another process before the stand-in binds it: it starts again on others.
        for (var attempt = 1; ; attempt++)
        {
            // Both ports free at once, so they differ: HTTPS, and the SIP port the engine stand-in tells its calls on.
            var listeners = new[] { new TcpListener(IPAddress.Loopback, 0), new TcpListener(IPAddress.Loopback, 0) };
            foreach (var listener in listeners)
                listener.Start();
            (Port, SipPort) = (((IPEndPoint)listeners[0].LocalEndpoint).Port, ((IPEndPoint)listeners[1].LocalEndpoint).Port);
            foreach (var listener in listeners)
                listener.Stop();

            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            // No file watcher on its settings: each one takes an inotify instance, of which a user has few.
            info.Environment["DOTNET_hostBuilder__reloadConfigOnChange"] = "false";
            foreach (var arg in new[]
                     {
                         StandInPath(), "--urls", $"https://127.0.0.1:{Port}", "--Logging:LogLevel:Default=Warning",
                         $"--Pbx:SipPort={SipPort}", $"--Pbx:Username={Username}", $"--Pbx:Password={Password}", $"--Pbx:Extension={Extension}", $"--Pbx:AuthPass={AuthPass}"
                     }.Concat(settings))
                info.ArgumentList.Add(arg);
            _process = Process.Start(info)!;

            var started = new TaskCompletionSource();
            _process.OutputDataReceived += (_, e) =>
            {
                if (e.Data?.Contains("Now listening on", StringComparison.Ordinal) == true)
                    started.TrySetResult();
            };
            _process.BeginOutputReadLine();
            var error = _process.StandardError.ReadToEndAsync();
            var first = Task.WaitAny([started.Task, _process.WaitForExitAsync()], TimeSpan.FromSeconds(30));
            if (first == 0)
                return;
            var reason = first == 1 ? error.Result : "timeout";
            Dispose();
            if (attempt < 3 && reason.Contains("address already in use", StringComparison.OrdinalIgnoreCase))
                continue;
            throw new InvalidOperationException($"The PBX stand-in did not start: {reason}");
        }
    }

    public int Port { get; }

    public int SipPort { get; }

    /// <summary>What the user types as host on the login page or gives to --host (https, a host name, not an IP).</summary>
    public string Host => $"https://localhost:{Port}";

    public Uri BaseUrl => new($"https://localhost:{Port}/");

    /// <summary>Ends every session and its channel; the client has to sign in again.</summary>
    public Task DropSessionsAsync() => PostAsync("_pbx/drop-sessions");

    /// <summary>Revokes every refresh and access token issued so far.</summary>
    public Task ExpireTokensAsync() => PostAsync("_pbx/expire-tokens");

    private async Task PostAsync(string path)
    {
        using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        (await client.PostAsync(new Uri(BaseUrl, path), null)).EnsureSuccessStatusCode();
    }

    public void Dispose()
    {
        if (!_process.HasExited)
            _process.Kill(entireProcessTree: true);
        _process.WaitForExit(TimeSpan.FromSeconds(10));
        _process.Dispose();
    }

    /// <summary>The stand-in's build output, of the same configuration and target as this test assembly's.</summary>
    private static string StandInPath()
    {
        var own = new DirectoryInfo(AppContext.BaseDirectory);
        var root = own;
        while (root != null && !File.Exists(Path.Combine(root.FullName, "talraNo.sln")))
            root = root.Parent;
        return Path.Combine(root!.FullName, "stubs", "pbx", "bin", own.Parent!.Name, own.Name, "Pbx.dll");
    }
}
