// Stand-in for the Yealink USB headset SDK (namespace YealinkUsbSDK), which is not served: the
// service factory and the device service over the simulated UsbBus.
namespace YealinkUsbSDK;

public class ServiceFactory : IServiceFactory
{
    public string AppId { get; private set; }

    public void SetAppId(string appId) => AppId = appId;

    public IDeviceService CreateDeviceService()
    {
        if (string.IsNullOrEmpty(AppId))
            throw new InvalidOperationException("SetAppId must come first");
        return new DeviceService();
    }

    public IIntegrationService CreateIntegrationService() => new IntegrationService();

    private sealed class IntegrationService : IIntegrationService
    {
        public bool IsSoftphoneInFocus() => UsbBus.SoftphoneInFocus;
    }
}

internal sealed class DeviceService : IDeviceService
{
    private readonly List<IDevice> _devices = new();
    private bool _initialized;

    public event EventHandler<EventArgs> FirstScanDone;
    public event EventHandler<DeviceAddedEventArgs> DeviceAdded;
    public event EventHandler<DeviceRemovedEventArgs> DeviceRemoved;
    public event EventHandler<TranslatedButtonInputEventArgs> TranslatedButtonInput;
    public event EventHandler<TranslatedButtonInputWithCidEventArgs> TranslatedButtonInputWithCidEventInput;
    public event EventHandler<CallActionEventArgs> CallActionEventInput;
    public event EventHandler<SoftPhoneFocusChangeEventArgs> SoftPhoneFocusChangeInput;
    public event EventHandler<DialNumChangedEventArgs> DialNumChangedEventInput;
    public event EventHandler<LoggingEventArgs> LoggingInput;

    public void Initialize()
    {
        if (_initialized)
            return;
        _initialized = true;
        lock (_devices)
            _devices.AddRange(UsbBus.Attach(this));
        FirstScanDone?.Invoke(this, EventArgs.Empty);
    }

    public void Uninitialize()
    {
        _initialized = false;
        UsbBus.Detach(this);
        lock (_devices)
            _devices.Clear();
    }

    public IReadOnlyList<IDevice> GetDevices()
    {
        lock (_devices)
            return _devices.ToArray();
    }

    internal void OnPlugged(IDevice device)
    {
        lock (_devices)
            _devices.Add(device);
        DeviceAdded?.Invoke(this, new DeviceAddedEventArgs(device));
    }

    internal void OnUnplugged(IDevice device)
    {
        lock (_devices)
            _devices.Remove(device);
        DeviceRemoved?.Invoke(this, new DeviceRemovedEventArgs(device.DeviceId));
    }

    internal void OnButton(int deviceId, HidInputDef key, int? callId)
    {
        TranslatedButtonInput?.Invoke(this, new TranslatedButtonInputEventArgs(deviceId, key, true));
        if (callId is { } cid)
            TranslatedButtonInputWithCidEventInput?.Invoke(this, new TranslatedButtonInputWithCidEventArgs(deviceId, key, cid, true));
    }

    internal void OnCallAction(int deviceId, int callId, CallAction action) =>
        CallActionEventInput?.Invoke(this, new CallActionEventArgs(deviceId, callId, action));

    internal void OnLog(string logType, bool success, int deviceId) =>
        LoggingInput?.Invoke(this, new LoggingEventArgs(logType, success, deviceId));
}
