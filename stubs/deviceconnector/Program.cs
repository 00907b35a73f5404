// Stand-in for the headset SDK's device connector, the native program that talks to USB headsets
// (not to be had here). It speaks the device-connector protocol (002) on its standard input and
// output: it reports one attached headset, answers the GNP requests the SDK sends over the
// headset's HID GNP report (identity reads; other reads get a NACK, writes an ACK), grants GNP and
// call locks, and turns commands from a controller into headset input.
// The controller is a TCP server on this machine whose port is in the environment variable
// DEVICECONNECTOR_CONTROL_PORT (a test sets it). It sends lines:
//   button <usage> <0|1>   a telephony-page (0x0B) button report from the headset
//   detach | attach        the headset is unplugged / plugged back
// and receives "led <usage> <value>" for each light the SDK sets.
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Fenlario.NET.Sdk.DeviceConnector.Protocol;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.LanvaRen.DataTypes;

const string TransportId = "usb-1";
const int GnpPage = 0xFF00, GnpUsage = 0x01, GnpReportSize = 32, TelephonyPage = 0x0B, LedPage = 0x08;

var port = new StreamDeviceConnectorEndPort();
TextWriter control = null;
var gnpChunks = new Subject<byte[]>();
string callLockOwner = null;

HidUsage Usage(int page, int usage, ReportType type, HidValueType valueType, int size = 1)
    => new() { UsagePage = page, Usage = usage, ReportType = type, HidValueType = valueType, ReportSize = size };

EventAttach Attach() => new()
{
    TransportId = TransportId, SerialNumber = "SN-0001", Vid = 0x0B0E, Pid = 0x2466, Name = "Stand-in Headset",
    Descriptor = new[]
    {
        Usage(GnpPage, GnpUsage, ReportType.Output, HidValueType.Absolute, GnpReportSize),
        Usage(GnpPage, GnpUsage, ReportType.Input, HidValueType.Absolute, GnpReportSize),
        Usage(TelephonyPage, 0x20, ReportType.Input, HidValueType.Absolute),
        Usage(TelephonyPage, 0x21, ReportType.Input, HidValueType.Relative),
        Usage(TelephonyPage, 0x2F, ReportType.Input, HidValueType.Relative),
        Usage(TelephonyPage, 0x97, ReportType.Input, HidValueType.Relative),
        Usage(LedPage, 0x09, ReportType.Output, HidValueType.Absolute),
        Usage(LedPage, 0x17, ReportType.Output, HidValueType.Absolute),
        Usage(LedPage, 0x18, ReportType.Output, HidValueType.Absolute),
        Usage(LedPage, 0x20, ReportType.Output, HidValueType.Absolute),
    }
};

// The headset's answer to one GNP request.
Packet Answer(Packet request)
{
    if (request.Type == PacketType.Write)
        return request.Ack();
    if (request.Subcommand == IdentSubcommand.Type)
        return request.CreateReply(new Raw(new byte[] { 0x00, 0x01 }));
    if (request.Subcommand == IdentSubcommand.SerialNumber)
        return request.CreateReply(new Utf8String("SN-0001"));
    if (request.Subcommand == IdentSubcommand.DeviceName)
        return request.CreateReply(new Utf8String("Stand-in Headset"));
    if (request.Subcommand == IdentSubcommand.Pid)
        return request.CreateReply(new Raw(new byte[] { 0x66, 0x24 }));
    return request.Nack(NackSubcommand.UnknownSubCmd);
}

// GNP packets arrive in report-sized chunks; replies go back the same way.
new PacketAssembler(gnpChunks).Packets.Where(p => p.Type != PacketType.Event && p.Type != PacketType.Reply).Subscribe(request =>
{
    var bytes = Answer(request).GetBytes();
    for (var offset = 0; offset < bytes.Length; offset += GnpReportSize)
        Send(new EventHidInput { Id = TransportId, UsagePage = GnpPage, Usage = GnpUsage, Value = bytes[offset..Math.Min(bytes.Length, offset + GnpReportSize)] });
});

void Send(EventBase evt) => port.Write(evt).Wait();

_ = Task.Run(RunControl);
Send(new EventReady { Version = "stand-in" });
Send(Attach());

while (true)
{
    ActionBase action;
    try
    {
        action = await port.Read();
    }
    catch (OtherEndClosedStreamException)
    {
        return;
    }
    switch (action)
    {
        case ActionRequestGnpLock gnpLock:
            Send(new EventResponseGnpLock { Token = gnpLock.Token });
            break;
        case ActionRequestCallLock callLock:
            var acquired = callLockOwner == null;
            callLockOwner ??= callLock.TransportId;
            Send(new EventResponseCallLock { TransportId = callLock.TransportId, Acquired = acquired });
            break;
        case ActionReleaseCallLock:
            callLockOwner = null;
            break;
        case ActionHidOutput { UsagePage: GnpPage } output:
            gnpChunks.OnNext(output.Value);
            break;
        case ActionHidOutput { UsagePage: LedPage } output:
            lock (gnpChunks)
                control?.WriteLine($"led {output.Usage} {output.Value[0]}");
            break;
    }
}

async Task RunControl()
{
    if (!int.TryParse(Environment.GetEnvironmentVariable("DEVICECONNECTOR_CONTROL_PORT"), out var controlPort))
        return;
    using var client = new TcpClient();
    await client.ConnectAsync("127.0.0.1", controlPort);
    var stream = client.GetStream();
    lock (gnpChunks)
        control = new StreamWriter(stream) { AutoFlush = true };
    using var reader = new StreamReader(stream);
    while (await reader.ReadLineAsync() is { } line)
    {
        var words = line.Split(' ');
        switch (words[0])
        {
            case "button":
                Send(new EventHidInput { Id = TransportId, UsagePage = TelephonyPage, Usage = int.Parse(words[1]), Value = new[] { byte.Parse(words[2]) } });
                break;
            case "detach":
                Send(new EventDetach { Id = TransportId });
                break;
            case "attach":
                Send(Attach());
                break;
        }
    }
}
