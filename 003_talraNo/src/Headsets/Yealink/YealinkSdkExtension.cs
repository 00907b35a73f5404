/*
 * Turns Yealink IDeviceService events into IObservable streams and maps DTMF key codes to
 * characters. Each stream is built with Observable.FromEvent, so the SDK event handler is attached
 * only while the stream is subscribed. Most streams project the SDK event args into a single field
 * or a small record, so consumers see plain values. YealinkManager subscribes to the dial, focus,
 * log and call-button streams for logging.
 */
namespace _talraNo.Headsets.Yealink;

using System;
using System.Reactive;
using System.Reactive.Linq;
using YealinkUsbSDK;

internal static class YealinkSdkExtension
{
    /// <summary>
    /// FirstScanDone carries no useful data, so each occurrence becomes Unit.Default.
    /// </summary>
    public static IObservable<Unit> GetFirstScanDoneStream(this IDeviceService devService)
    {
        return Observable.FromEvent<EventHandler<EventArgs>, Unit>(
            argsAction => (_, _) => argsAction(Unit.Default),
            handler => devService.FirstScanDone += handler,
            handler => devService.FirstScanDone -= handler);
    }

    /// <summary>
    /// Only the removed device's id is forwarded.
    /// </summary>
    public static IObservable<int> GetDeviceRemovedStream(this IDeviceService devService)
    {
        return Observable.FromEvent<EventHandler<DeviceRemovedEventArgs>, int>(
            argsAction => (_, args) => argsAction(args.DeviceId),
            handler => devService.DeviceRemoved += handler,
            handler => devService.DeviceRemoved -= handler);
    }

    public static IObservable<YealinkUsbSDK.IDevice> GetDeviceAddedStream(this IDeviceService devService)
    {
        return Observable.FromEvent<EventHandler<DeviceAddedEventArgs>, YealinkUsbSDK.IDevice>(
            argsAction => (_, args) => argsAction(args.Device),
            handler => devService.DeviceAdded += handler,
            handler => devService.DeviceAdded -= handler);
    }

    /// <summary>
    /// Copies device id, button id and value into a YealinkBtnEvent for each translated button
    /// input.
    /// </summary>
    public static IObservable<YealinkBtnEvent> GetButtonStream(this IDeviceService devService)
    {
        return Observable.FromEvent<EventHandler<TranslatedButtonInputEventArgs>, YealinkBtnEvent>(
            argsAction => (_, args) => argsAction(new YealinkBtnEvent(args.DeviceId, args.ButtonId, args.Value)),
            handler => devService.TranslatedButtonInput += handler,
            handler => devService.TranslatedButtonInput -= handler);
    }

    /// <summary>
    /// Same as GetButtonStream but from the with-call-id event, so each YealinkCallBtnEvent also
    /// carries CallId.
    /// </summary>
    public static IObservable<YealinkCallBtnEvent> GetCallButtonStream(this IDeviceService devService)
    {
        return Observable.FromEvent<EventHandler<TranslatedButtonInputWithCidEventArgs>, YealinkCallBtnEvent>(
            argsAction => (_, args) => argsAction(new YealinkCallBtnEvent(args.DeviceId, args.ButtonId, args.CallId, args.Value)),
            handler => devService.TranslatedButtonInputWithCidEventInput += handler,
            handler => devService.TranslatedButtonInputWithCidEventInput -= handler);
    }

    /// <summary>
    /// Forwards the SDK args object unchanged.
    /// </summary>
    public static IObservable<CallActionEventArgs> GetCallEventStream(this IDeviceService devService)
    {
        return Observable.FromEvent<EventHandler<CallActionEventArgs>, CallActionEventArgs>(
            argsAction => (_, args) => argsAction(args),
            handler => devService.CallActionEventInput += handler,
            handler => devService.CallActionEventInput -= handler);
    }

    /// <summary>
    /// Emits only the FocusChange flag from each softphone focus event.
    /// </summary>
    public static IObservable<bool> GetFocusChangeStream(this IDeviceService devService)
    {
        return Observable.FromEvent<EventHandler<SoftPhoneFocusChangeEventArgs>, bool>(
            argsAction => (_, args) => argsAction(args.FocusChange),
            handler => devService.SoftPhoneFocusChangeInput += handler,
            handler => devService.SoftPhoneFocusChangeInput -= handler);
    }

    /// <summary>
    /// Each dial-number change becomes a YealinkDialNumEvent holding device id, dialed number and
    /// call id.
    /// </summary>
    public static IObservable<YealinkDialNumEvent> GetDialNumChangedStream(this IDeviceService devService)
    {
        return Observable.FromEvent<EventHandler<DialNumChangedEventArgs>, YealinkDialNumEvent>(
            argsAction => (_, args) => argsAction(new YealinkDialNumEvent(args.DeviceId, args.DialNum, args.CallId)),
            handler => devService.DialNumChangedEventInput += handler,
            handler => devService.DialNumChangedEventInput -= handler);
    }

    /// <summary>
    /// Forwards SDK logging args unchanged; YealinkManager logs LogType, Success and DeviceId from
    /// them.
    /// </summary>
    public static IObservable<LoggingEventArgs> GetLogInputStream(this IDeviceService devService)
    {
        return Observable.FromEvent<EventHandler<LoggingEventArgs>, LoggingEventArgs>(
            argsAction => (_, args) => argsAction(args),
            handler => devService.LoggingInput += handler,
            handler => devService.LoggingInput -= handler);
    }

    /// <summary>
    /// A numeric range check on the enum, so it depends on the DTMF down codes sitting between
    /// KeyDtmf0Dn and KeyDtmfPoundDn in the enum's order. Any member whose value falls in that
    /// range also passes.
    /// </summary>
    public static bool IsDtmfKey(this HidInputDef key)
    {
        return key is >= HidInputDef.KeyDtmf0Dn and <= HidInputDef.KeyDtmfPoundDn;
    }

    /// <summary>
    /// Maps the twelve DTMF down codes to the digits, '*' and '#'. Any other key throws, so callers
    /// check IsDtmfKey first, e.g. KeyDtmf5Dn gives '5'.
    /// </summary>
    public static char GetDtmf(this HidInputDef key)
    {
        return key switch
        {
            HidInputDef.KeyDtmf0Dn => '0',
            HidInputDef.KeyDtmf1Dn => '1',
            HidInputDef.KeyDtmf2Dn => '2',
            HidInputDef.KeyDtmf3Dn => '3',
            HidInputDef.KeyDtmf4Dn => '4',
            HidInputDef.KeyDtmf5Dn => '5',
            HidInputDef.KeyDtmf6Dn => '6',
            HidInputDef.KeyDtmf7Dn => '7',
            HidInputDef.KeyDtmf8Dn => '8',
            HidInputDef.KeyDtmf9Dn => '9',
            HidInputDef.KeyDtmfStarDn => '*',
            HidInputDef.KeyDtmfPoundDn => '#',
            _ => throw new Exception($"Key {key} cannot be sent as DTMF")
        };
    }
}
