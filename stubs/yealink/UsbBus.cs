// Stand-in for the Yealink USB headset SDK (namespace YealinkUsbSDK), which is not served: the
// simulated USB side. A test plugs headsets in and out and works their keys; each UsbHeadset keeps
// the calls it was told about and accepts a call command only in a state that allows it.
namespace YealinkUsbSDK;

public static class UsbBus
{
    private static readonly List<UsbHeadset> _plugged = new();
    private static readonly List<DeviceService> _services = new();
    private static int _nextDeviceId;

    public static bool SoftphoneInFocus { get; set; }

    public static UsbHeadset Plug(string serialNumber, string name, bool muteSupported = true)
    {
        var headset = new UsbHeadset(Interlocked.Increment(ref _nextDeviceId), serialNumber, name, muteSupported);
        foreach (var service in Services(() => _plugged.Add(headset)))
            service.OnPlugged(headset);
        return headset;
    }

    public static void Unplug(UsbHeadset headset)
    {
        headset.Removed = true;
        foreach (var service in Services(() => _plugged.Remove(headset)))
            service.OnUnplugged(headset);
    }

    internal static IReadOnlyList<IDevice> Attach(DeviceService service)
    {
        lock (_plugged)
        {
            _services.Add(service);
            return _plugged.ToArray();
        }
    }

    internal static void Detach(DeviceService service)
    {
        lock (_plugged)
            _services.Remove(service);
    }

    internal static DeviceService[] Services(Action change = null)
    {
        lock (_plugged)
        {
            change?.Invoke();
            return _services.ToArray();
        }
    }
}

public sealed class UsbHeadset : IDevice
{
    public enum LineState { Incoming, Outgoing, Dialing, RingBack, Active, Held }

    private sealed class Line
    {
        public LineState State;
        public bool Muted;
        public ContactInfo Contact;
    }

    private readonly Dictionary<int, Line> _lines = new();
    private readonly bool _muteSupported;

    internal UsbHeadset(int deviceId, string serialNumber, string name, bool muteSupported)
    {
        DeviceId = deviceId;
        SerialNumber = serialNumber;
        Name = name;
        _muteSupported = muteSupported;
    }

    public int DeviceId { get; }
    public string Name { get; }
    public string SerialNumber { get; }
    internal bool Removed { get; set; }

    // What the headset shows for a call: null when it knows no such call.
    public LineState? StateOf(int callId) => _lines.TryGetValue(callId, out var line) ? line.State : null;
    public bool IsMuted(int callId) => _lines.TryGetValue(callId, out var line) && line.Muted;
    public string ContactOf(int callId) => _lines.TryGetValue(callId, out var line) ? line.Contact?.Number : null;

    // Test side: the user works a key on the headset.
    public void Press(HidInputDef key, int? callId = null)
    {
        foreach (var service in UsbBus.Services())
            service.OnButton(DeviceId, key, callId);
    }

    public void Act(int callId, CallAction action)
    {
        foreach (var service in UsbBus.Services())
            service.OnCallAction(DeviceId, callId, action);
    }

    public bool IsMuteSupported() => _muteSupported;

    public CallReturn IncomingCall(int callId, ContactInfo contact) => NewLine(nameof(IncomingCall), callId, LineState.Incoming, contact);
    public CallReturn OutgoingCall(int callId, ContactInfo contact) => NewLine(nameof(OutgoingCall), callId, LineState.Outgoing, contact);

    public CallReturn AnswerCall(int callId) => Move(nameof(AnswerCall), callId, LineState.Active, LineState.Incoming);
    public CallReturn HoldCall(int callId, ContactInfo contact) =>
        Move(nameof(HoldCall), callId, LineState.Held, LineState.Active, LineState.Outgoing, LineState.Dialing, LineState.RingBack, LineState.Held);
    public CallReturn ResumeCall(int callId) =>
        Move(nameof(ResumeCall), callId, LineState.Active, LineState.Held, LineState.Active, LineState.Outgoing, LineState.RingBack, LineState.Dialing);
    public CallReturn RingBackCall(int callId) => Move(nameof(RingBackCall), callId, LineState.RingBack, LineState.Outgoing, LineState.Dialing);
    public CallReturn EnterDialCall(int callId) => NewLine(nameof(EnterDialCall), callId, LineState.Dialing, null);

    public CallReturn TerminateCall(int callId) => Log(nameof(TerminateCall), Removed ? CallReturn.DeviceRemoved
        : _lines.Remove(callId) ? CallReturn.Success : CallReturn.NoSuchCall);

    public CallReturn MuteCall(int callId) => SetMute(nameof(MuteCall), callId, true);
    public CallReturn UnmuteCall(int callId) => SetMute(nameof(UnmuteCall), callId, false);

    public CallReturn UpdateContact(int callId, ContactInfo contact) =>
        Change(nameof(UpdateContact), callId, line => line.Contact = contact);

    private CallReturn NewLine(string command, int callId, LineState state, ContactInfo contact)
    {
        if (Removed)
            return Log(command, CallReturn.DeviceRemoved);
        if (_lines.TryGetValue(callId, out var line) && line.State != LineState.Dialing)
            return Log(command, CallReturn.InvalidState);
        _lines[callId] = new Line { State = state, Contact = contact };
        return Log(command, CallReturn.Success);
    }

    private CallReturn Move(string command, int callId, LineState to, params LineState[] from)
    {
        if (_lines.TryGetValue(callId, out var line) && !from.Contains(line.State))
            return Log(command, CallReturn.InvalidState);
        return Change(command, callId, l => l.State = to);
    }

    private CallReturn SetMute(string command, int callId, bool muted)
    {
        if (!_muteSupported)
            return Log(command, CallReturn.NotSupported);
        return Change(command, callId, line => line.Muted = muted);
    }

    private CallReturn Change(string command, int callId, Action<Line> change)
    {
        if (Removed)
            return Log(command, CallReturn.DeviceRemoved);
        if (!_lines.TryGetValue(callId, out var line))
            return Log(command, CallReturn.NoSuchCall);
        change(line);
        return Log(command, CallReturn.Success);
    }

    private CallReturn Log(string command, CallReturn result)
    {
        foreach (var service in UsbBus.Services())
            service.OnLog(command, result == CallReturn.Success, DeviceId);
        return result;
    }
}
