// Stand-in for the Yealink USB headset SDK (namespace YealinkUsbSDK), which is not served: only the
// members talraNo calls. Devices are simulated on UsbBus: a test plugs and unplugs them, presses
// their buttons and call keys; each device keeps the calls it was told about and answers the
// call commands by their state, the way the headset's call screen does.
namespace YealinkUsbSDK;

public interface IServiceFactory
{
    void SetAppId(string appId);
    IDeviceService CreateDeviceService();
    IIntegrationService CreateIntegrationService();
}

public interface IIntegrationService
{
    bool IsSoftphoneInFocus();
}

public interface IDeviceService
{
    event EventHandler<EventArgs> FirstScanDone;
    event EventHandler<DeviceAddedEventArgs> DeviceAdded;
    event EventHandler<DeviceRemovedEventArgs> DeviceRemoved;
    event EventHandler<TranslatedButtonInputEventArgs> TranslatedButtonInput;
    event EventHandler<TranslatedButtonInputWithCidEventArgs> TranslatedButtonInputWithCidEventInput;
    event EventHandler<CallActionEventArgs> CallActionEventInput;
    event EventHandler<SoftPhoneFocusChangeEventArgs> SoftPhoneFocusChangeInput;
    event EventHandler<DialNumChangedEventArgs> DialNumChangedEventInput;
    event EventHandler<LoggingEventArgs> LoggingInput;

    /// <summary>Starts the scan; FirstScanDone follows once the attached devices are listed.</summary>
    void Initialize();
    void Uninitialize();
    IReadOnlyList<IDevice> GetDevices();
}

public interface IDevice
{
    int DeviceId { get; }
    string Name { get; }
    string SerialNumber { get; }
    bool IsMuteSupported();
    CallReturn IncomingCall(int callId, ContactInfo contact);
    CallReturn OutgoingCall(int callId, ContactInfo contact);
    CallReturn AnswerCall(int callId);
    CallReturn TerminateCall(int callId);
    CallReturn HoldCall(int callId, ContactInfo contact);
    CallReturn ResumeCall(int callId);
    CallReturn MuteCall(int callId);
    CallReturn UnmuteCall(int callId);
    CallReturn RingBackCall(int callId);
    CallReturn EnterDialCall(int callId);
    CallReturn UpdateContact(int callId, ContactInfo contact);
}

public class ContactInfo
{
    public string Number { get; set; }
    public string Name { get; set; }
}

public enum CallReturn
{
    Success,
    NoSuchCall,
    InvalidState,
    NotSupported,
    DeviceRemoved,
}

public enum CallAction
{
    Accept,
    End,
    Hold,
    ReturnFromHold,
    Reject,
    RingBack,
    EnterDialing,
    Mute,
    UnMute,
}

/// <summary>Key codes; the DTMF key-down codes are contiguous from KeyDtmf0Dn to KeyDtmfPoundDn.</summary>
public enum HidInputDef
{
    KeyDtmf0Dn = 0x30,
    KeyDtmf1Dn,
    KeyDtmf2Dn,
    KeyDtmf3Dn,
    KeyDtmf4Dn,
    KeyDtmf5Dn,
    KeyDtmf6Dn,
    KeyDtmf7Dn,
    KeyDtmf8Dn,
    KeyDtmf9Dn,
    KeyDtmfStarDn,
    KeyDtmfPoundDn,
}

public class DeviceAddedEventArgs(IDevice device) : EventArgs
{
    public IDevice Device { get; } = device;
}

public class DeviceRemovedEventArgs(int deviceId) : EventArgs
{
    public int DeviceId { get; } = deviceId;
}

public class TranslatedButtonInputEventArgs(int deviceId, HidInputDef buttonId, bool value) : EventArgs
{
    public int DeviceId { get; } = deviceId;
    public HidInputDef ButtonId { get; } = buttonId;
    public bool Value { get; } = value;
}

public class TranslatedButtonInputWithCidEventArgs(int deviceId, HidInputDef buttonId, int callId, bool value) : EventArgs
{
    public int DeviceId { get; } = deviceId;
    public HidInputDef ButtonId { get; } = buttonId;
    public int CallId { get; } = callId;
    public bool Value { get; } = value;
}

public class CallActionEventArgs(int deviceId, int callId, CallAction type) : EventArgs
{
    public int DeviceId { get; } = deviceId;
    public int CallId { get; } = callId;
    public CallAction Type { get; } = type;
}

public class SoftPhoneFocusChangeEventArgs(bool focusChange) : EventArgs
{
    public bool FocusChange { get; } = focusChange;
}

public class DialNumChangedEventArgs(int deviceId, string dialNum, int callId) : EventArgs
{
    public int DeviceId { get; } = deviceId;
    public string DialNum { get; } = dialNum;
    public int CallId { get; } = callId;
}

public class LoggingEventArgs(string logType, bool success, int deviceId) : EventArgs
{
    public string LogType { get; } = logType;
    public bool Success { get; } = success;
    public int DeviceId { get; } = deviceId;
}
