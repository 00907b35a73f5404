/*
 * Links the attached Yealink headset to the softphone's call list. ConnectAsync finds the headset
 * by the device's internal id, then subscribes to the call manager's call stream on the main
 * scheduler. Each call list is matched against a dictionary of YealinkCall wrappers: calls that
 * left the list are disposed and new calls get a wrapper. The subscription and a cleanup that
 * disposes every wrapper are held together in one SerialDisposable. A later ConnectAsync, a
 * DisconnectAsync or Dispose therefore first tears down the previous connection.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using Serilog;
using YealinkUsbSDK;

namespace _talraNo.Headsets.Yealink;

/// <summary>
/// Attaches the connected Yealink headset to the softphone's calls: one YealinkCall per call, made
/// when the call appears and disposed when it leaves the list or the headset is disconnected.
/// </summary>
internal sealed class YealinkDeviceConnector : IDeviceConnector, IDisposable
{
    private readonly ILoggerFactory _loggerFactory;
    private readonly ILogger _logger;
    private readonly IDeviceService _deviceService;
    private readonly ICallManager _callManager;
    private readonly IDialerModel _dialerModel;
    private readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// Assigning a new disposable here disposes the one it replaces, so at most one headset
    /// subscription and its wrappers exist at a time.
    /// </summary>
    private readonly SerialDisposable _connection = new();

    public YealinkDeviceConnector(
        ILoggerFactory loggerFactory,
        IDeviceService deviceService,
        ICallManager callManager,
        IDialerModel dialerModel,
        ISchedulerProvider schedulerProvider)
    {
        _loggerFactory = loggerFactory;
        _logger = loggerFactory.Get<YealinkDeviceConnector>();
        _deviceService = deviceService;
        _callManager = callManager;
        _dialerModel = dialerModel;
        _schedulerProvider = schedulerProvider;
    }

    public Task ConnectAsync(Device device)
    {
        // The method is not async, so a missing headset throws straight to the caller instead of
        // returning a faulted Task.
        var headset = _deviceService.GetDevices().FirstOrDefault(dev => dev.DeviceId == device.InternalId)
                      ?? throw new InvalidOperationException($"Yealink headset {device.Id} is not attached");
        _logger.Debug("Connect {DeviceId}", device.Id);

        // The subscription runs on the main scheduler, so one list at a time reads and writes this
        // dictionary; the cleanup below also uses it.
        var calls = new Dictionary<string, YealinkCall>();
        var subscription = _callManager.CallsStream
            .ObserveOn(_schedulerProvider.Main)
            .Subscribe(callList =>
            {
                // ToList takes a copy of the gone ids before the loop, because removing keys while
                // enumerating Keys would throw. Example: tracked {A, B} and a new list {B, C}
                // disposes and removes A only.
                foreach (var goneId in calls.Keys.Except(callList.Select(call => call.Id)).ToList())
                {
                    calls[goneId].Dispose();
                    calls.Remove(goneId);
                }

                // A call the headset itself started carries the headset's call id.
                foreach (var call in callList.Where(call => !calls.ContainsKey(call.Id)))
                {
                    // A headset id is passed on only when the attached data comes from this same
                    // headset; every other call gets null.
                    int? yealinkCallId = call.AttachedData is YealinkAttachedData data && data.DeviceId == headset.DeviceId
                        ? data.YealinkCallId
                        : null;
                    calls[call.Id] = new YealinkCall(headset, _dialerModel, _deviceService, _loggerFactory,
                        _schedulerProvider, call, yealinkCallId);
                }
            });

        // Replacing or disposing this composite ends the stream subscription and disposes every
        // YealinkCall this connection made.
        _connection.Disposable = new CompositeDisposable(subscription, Disposable.Create(() =>
        {
            foreach (var call in calls.Values)
                call.Dispose();
            calls.Clear();
        }));
        return Task.CompletedTask;
    }

    public Task DisconnectAsync()
    {
        _logger.Debug("Disconnect");
        // Assigning Disposable.Empty disposes the current connection but keeps the connector
        // usable for a later ConnectAsync.
        _connection.Disposable = Disposable.Empty;
        return Task.CompletedTask;
    }

    /// <summary>
    /// After this, SerialDisposable disposes at once anything that is later assigned to it.
    /// </summary>
    public void Dispose() => _connection.Dispose();
}
