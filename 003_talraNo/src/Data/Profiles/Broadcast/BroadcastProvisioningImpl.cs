/*
 * Runs plug-and-play discovery over UDP. Start opens one socket on a system-chosen port, begins a
 * receive loop on it and sends SUBSCRIBE requests on a timer, the first one at once. All of that
 * is held by _running, so Stop tears it down as one. Start and Stop lock on the subject, so at
 * most one run exists at a time, and further Start calls do nothing until Stop.
 */
using System.Net;
using System.Net.Sockets;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Text.RegularExpressions;
using _talraNo.Data.Util;
using Serilog;

namespace _talraNo.Data.Profiles.Broadcast;

/// <summary>
/// Plug-and-play provisioning on the local network: while started, asks the SIP multicast group for a
/// device profile (SUBSCRIBE to the ua-profile event) every half minute, answers each NOTIFY a PBX
/// sends back with 200 OK and pushes the provisioning URL found in its body.
/// </summary>
public sealed class BroadcastProvisioningImpl : IBroadcastProvisioning, IDisposable
{
    private static readonly IPEndPoint SipMulticastGroup = new(IPAddress.Parse("224.0.1.75"), 5060);
    private static readonly TimeSpan RequestInterval = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Takes the first http or https URL, ending at whitespace, an angle bracket or a double quote.
    /// </summary>
    private static readonly Regex UrlPattern = new(@"https?://[^\s<>""]+", RegexOptions.IgnoreCase);

    /// <summary>
    /// Also serves as the lock object for Start and Stop.
    /// </summary>
    private readonly Subject<Uri> _urlSubj = new();
    private readonly ProvisioningRequestParams _requestParams;
    private readonly ILogger _log;
    /// <summary>
    /// One Call-ID for the instance, shared by every request; its first eight characters double as
    /// the From tag.
    /// </summary>
    private readonly string _callId = Guid.NewGuid().ToString("N");
    /// <summary>
    /// Non-null while running; Stop sets it back to null.
    /// </summary>
    private SerialDisposable _running;

    public BroadcastProvisioningImpl(IConstantProvider constantProvider, ILoggerFactory loggerFactory)
    {
        _requestParams = new ProvisioningRequestParams(constantProvider.UserAgent, constantProvider.Version, constantProvider.AppName);
        _log = loggerFactory.Get<BroadcastProvisioningImpl>();
        UrlReceivedStream = _urlSubj.AsObservable();
    }

    public IObservable<Uri> UrlReceivedStream { get; }

    public void Start()
    {
        lock (_urlSubj)
        {
            if (_running != null)
                return;
            _running = new SerialDisposable();
            try
            {
                // Port 0 lets the system pick a free port, and binding to any address accepts
                // replies on every interface.
                var client = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
                // The bound address is "any", which cannot go in Via or Contact, so the routed
                // local address is paired with the bound port.
                var local = new IPEndPoint(LocalAddress(), ((IPEndPoint)client.Client.LocalEndPoint!).Port);
                var cts = new CancellationTokenSource();
                // Not awaited; the loop runs until the token is cancelled or the client is
                // disposed.
                _ = ReceiveAsync(client, cts.Token);
                // StartWith(0) sends the first request at once instead of after 30 seconds; CSeq
                // is the tick value plus one.
                var requests = Observable.Interval(RequestInterval).StartWith(0).Subscribe(n => Send(client, SubscribeRequest(local, n + 1)));
                // Cancelling first and closing the socket last ends any pending receive, and the
                // loop returns through its catch.
                _running.Disposable = Disposable.Create(() =>
                {
                    cts.Cancel();
                    requests.Dispose();
                    client.Dispose();
                });
                _log.Debug("Broadcast provisioning started on {BroadcastLocalEndpoint}", local);
            }
            catch (SocketException e)
            {
                _log.Error(e, "Broadcast provisioning could not start");
            }
        }
    }

    public void Stop()
    {
        lock (_urlSubj)
        {
            // Does nothing when not running.
            _running?.Dispose();
            _running = null;
        }
    }

    public void Dispose() => Stop();

    /// <summary>
    /// Each request gets a fresh Via branch, while Call-ID and From tag stay the same for the
    /// instance.
    /// </summary>
    private string SubscribeRequest(IPEndPoint local, long cseq)
    {
        var target = $"sip:{_requestParams.UaProfileModel}@{SipMulticastGroup.Address}";
        return $"SUBSCRIBE {target} SIP/2.0\r\n" +
               $"Via: SIP/2.0/UDP {local};branch=z9hG4bK{Guid.NewGuid():N};rport\r\n" +
               "Max-Forwards: 20\r\n" +
               $"From: <{target}>;tag={_callId[..8]}\r\n" +
               $"To: <{target}>\r\n" +
               $"Call-ID: {_callId}@{local.Address}\r\n" +
               $"CSeq: {cseq} SUBSCRIBE\r\n" +
               $"Contact: <sip:{local}>\r\n" +
               $"Event: ua-profile;profile-type=\"device\";model=\"{_requestParams.UaProfileModel}\";version=\"{_requestParams.UaProfVersion}\"\r\n" +
               "Expires: 0\r\n" +
               $"User-Agent: {_requestParams.UserAgent}\r\n" +
               "Accept: application/url\r\n" +
               "Content-Length: 0\r\n\r\n";
    }

    private async Task ReceiveAsync(UdpClient client, CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            UdpReceiveResult received;
            try
            {
                // Cancellation, a closed socket or a socket error ends the loop for good; only a
                // Stop followed by Start restarts it.
                received = await client.ReceiveAsync(token);
            }
            catch (Exception e) when (e is OperationCanceledException or ObjectDisposedException or SocketException)
            {
                return;
            }

            var message = Encoding.UTF8.GetString(received.Buffer);
            // Anything other than a NOTIFY, such as a response to a SUBSCRIBE, is ignored.
            if (!message.StartsWith("NOTIFY ", StringComparison.OrdinalIgnoreCase))
                continue;

            // The dialog headers go back unchanged in the answer.
            var headers = message.Split("\r\n").TakeWhile(line => line.Length > 0)
                .Where(line => Regex.IsMatch(line, "^(Via|From|To|Call-ID|CSeq):", RegexOptions.IgnoreCase));
            // The answer goes out before the body is read, so every NOTIFY is acknowledged even
            // when it holds no usable URL.
            Send(client, "SIP/2.0 200 OK\r\n" + string.Join("\r\n", headers) + "\r\nContent-Length: 0\r\n\r\n", received.RemoteEndPoint);

            var bodyStart = message.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            // Matching only from the blank line onward keeps header text out of the search.
            var url = bodyStart < 0 ? null : UrlPattern.Match(message[bodyStart..]);
            if (url is { Success: true } && Uri.TryCreate(url.Value, UriKind.Absolute, out var provisioningUrl))
            {
                _log.Information("Provisioning link received from {BroadcastSender}", received.RemoteEndPoint);
                // Emitted on the receive loop's thread; each NOTIFY carrying a URL emits again,
                // even when the URL is the same.
                _urlSubj.OnNext(provisioningUrl);
            }
        }
    }

    private void Send(UdpClient client, string message, IPEndPoint to = null)
    {
        try
        {
            var bytes = Encoding.UTF8.GetBytes(message);
            // With no target given, the message goes to the multicast group.
            client.Send(bytes, bytes.Length, to ?? SipMulticastGroup);
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException)
        {
            // Failures are logged, not thrown, so a failed tick or reply doesn't stop the timer or
            // the loop.
            _log.Warning(e, "Broadcast provisioning request not sent");
        }
    }

    /// <summary>The address this machine sends to the multicast group from (a UDP connect sends nothing).</summary>
    private static IPAddress LocalAddress()
    {
        using var probe = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        probe.Connect(SipMulticastGroup);
        // Connect can throw SocketException, for example with no route, and Start catches it.
        return ((IPEndPoint)probe.LocalEndPoint!).Address;
    }
}
