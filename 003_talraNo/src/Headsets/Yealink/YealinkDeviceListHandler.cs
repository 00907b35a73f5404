using System.Reactive.Linq;
using _talraNo.Data.Util;
using YealinkUsbSDK;

namespace _talraNo.Headsets.Yealink;

/// <summary>
/// The Yealink side of DeviceListHandler: lists the headsets the SDK's device service finds and
/// connects the selected one through the device connector.
/// </summary>
internal sealed class YealinkDeviceListHandler : DeviceListHandler, IDisposable
{
    private readonly IDeviceService _deviceService;
    private readonly IDeviceConnector _connector;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IObservable<bool> _initCompletedStream;
    private readonly IDisposable _initSubscription;

    public YealinkDeviceListHandler(
        IDeviceService deviceService,
        IDeviceConnector connector,
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider)
        : base(loggerFactory.Get<YealinkDeviceListHandler>())
    {
        _deviceService = deviceService;
        _connector = connector;
        _schedulerProvider = schedulerProvider;

        // The first scan ends once; replayed, so every later subscriber learns it is done. The
        // scan starts only after the handler listens for its end.
        var initStream = deviceService.GetFirstScanDoneStream()
            .Take(1)
            .Select(_ => true)
            .Replay(1);
        _initSubscription = initStream.Connect();
        _initCompletedStream = initStream.ObserveOn(schedulerProvider.Main);
        deviceService.Initialize();
    }

    protected override IObservable<bool> GetInitializationCompletedStream() => _initCompletedStream;

    protected override IObservable<ReadOnlyList<Device>> GetDevicesStream()
    {
        return _deviceService.GetDeviceAddedStream().Select(_ => 0)
            .Merge(_deviceService.GetDeviceRemovedStream())
            .ObserveOn(_schedulerProvider.Main)
            .Select(_ => GetDevices());
    }

    /// <summary>
    /// A headset is known by its serial number, so the saved choice finds it again after a replug;
    /// the SDK's device id is kept as InternalId for the connector.
    /// </summary>
    protected override ReadOnlyList<Device> GetDevices()
    {
        return _deviceService.GetDevices()
            .Select(dev => new Device(dev.SerialNumber, Vendor.Yealink, dev.Name, dev.DeviceId))
            .ToReadOnlyList();
    }

    protected override Task ConnectAsync(Device device) => _connector.ConnectAsync(device);

    protected override Task DisconnectAsync() => _connector.DisconnectAsync();

    public void Dispose()
    {
        _initSubscription.Dispose();
        (_connector as IDisposable)?.Dispose();
    }
}
